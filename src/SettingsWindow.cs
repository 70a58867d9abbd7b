/*
 * Each toggle flips the SoundControl setting and then refills the labels from the new state, so
 * they name what is now set. Showing the window disables map input; OnHide deactivates it and
 * enables input again after the hide tween, or at once when there is no tweener.
 */
using UnityEngine;

/// <summary>
/// Switches music and sounds on and off.
/// </summary>
public class SettingsWindow : MonoBehaviour
{
	public UILabel label;
	public UILabel musicLabel;
	public UILabel soundLabel;
	public ButtonClick musicButton;
	public ButtonClick soundButton;
	public ButtonClick closeButton;

	void Awake()
	{
		musicButton.clickAction = ToggleMusic;
		soundButton.clickAction = ToggleSound;
		closeButton.clickAction = Close;
	}

	private void fill()
	{
		label.text = Language.GetValue("SETTINGS");
		musicLabel.text = Language.GetValue(SoundControl.instance.enableMusic ? "MUSIC_ON" : "MUSIC_OFF");
		soundLabel.text = Language.GetValue(SoundControl.instance.EnableSounds ? "SOUND_ON" : "SOUND_OFF");
	}

	private void ToggleMusic()
	{
		SoundControl.EnableMusic(!SoundControl.instance.enableMusic);
		fill();
	}

	private void ToggleSound()
	{
		SoundControl.instance.EnableSounds = !SoundControl.instance.EnableSounds;
		fill();
	}

	private void Close()
	{
		GUID.instance.ShowSettingsWindow(false);
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			if (value)
			{
				Control.Disable();
				// Activated here, before SetVisible, so that fill can set the labels before the
				// show tween starts.
				gameObject.SetActive(true);
				fill();
			}
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
