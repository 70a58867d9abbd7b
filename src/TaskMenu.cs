using UnityEngine;

/// <summary>
/// The menu of a target whose task is running: its items and a ruby button that finishes the task
/// at once.
/// </summary>
public class TaskMenu : MonoBehaviour
{
	public static TaskMenu instance;

	public UISprite rubyIcon;
	public UIGrid TaskItems;

	private EntityBase target;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The ruby button's RubyButton, when it has one, shows the boost price and boosts the target.
	/// </summary>
	public void Show(EntityBase pEntity)
	{
		target = pEntity;
		NGUITools.SetActive(gameObject, true);

		RubyButton button = rubyIcon.GetComponent<RubyButton>();
		if (button != null)
		{
			button.init(string.Empty, 0, pEntity.boostPrice());
			button.ClickEvent -= Boost;
			button.ClickEvent += Boost;
		}
	}

	public void Hide()
	{
		target = null;
		NGUITools.SetActive(gameObject, false);
	}

	void Boost()
	{
		if (target != null)
			target.boost();
		Hide();
	}
}
