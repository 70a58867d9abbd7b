using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Warns that the player is about to give away the last seeds of a kind. With an entity and a
/// state, OK goes on and switches the entity to that state.
/// </summary>
public class LastSeed : MonoBehaviour
{
	public UILabel label;
	public UILabel text;
	public UILabel okLabel;
	public ButtonClick okButton;
	public ButtonClick cancelButton;

	private EntityBase entity;
	private string state = string.Empty;

	void Awake()
	{
		okButton.clickAction = Ok;
		cancelButton.clickAction = Cancel;
	}

	public void init(List<string> names)
	{
		init(names, null, string.Empty);
	}

	public void init(List<string> names, EntityBase pEntity, string pState)
	{
		entity = pEntity;
		state = pState;
		List<string> seeds = new List<string>();
		foreach (string seed in names)
		{
			seeds.Add(Language.GetValue(seed));
		}
		label.text = Language.GetValue("LAST_SEED");
		text.text = Language.GetValue("LAST_SEED_TEXT", string.Join(", ", seeds.ToArray()));
		okLabel.text = Language.GetValue(CanGoOn() ? "CONTINUE" : "OK");
	}

	private bool CanGoOn()
	{
		return entity != null && !string.IsNullOrEmpty(state);
	}

	private void Ok()
	{
		GUID.instance.closeLastSeed();
		if (CanGoOn())
		{
			entity.ChangeState(state);
		}
	}

	private void Cancel()
	{
		GUID.instance.closeLastSeed();
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
	}
}
