/*
 * Fills and shows the dialog in which a mob asks for an item. init reads the entity's current
 * state for its first required item and first drop, then sets the labels, icons and the
 * held-against-needed count. Tourists get a countdown bar, fed each physics step from the wharf
 * timer, in place of the reject button; other entities get the reject button. visible shows or
 * hides the window through a ShowHideTweener when one is attached; otherwise hiding deactivates it
 * at once and re-enables Control.
 */
using UnityEngine;

public class QuestWindow : MonoBehaviour
{
	[System.NonSerialized]	public EntityBase	es;
	public UISprite		good;
	public UISprite		face;
	public UILabel		dialogText;
	public UILabel		dialogName;
	public UILabel		reqCount;
	public UILabel		count;
	public UILabel		reward;
	public UILabel		butSell;
	public UILabel		butWait;
	public UILabel		butRej;
	public UISprite		done;
	public ButtonClick	backClose;
	public UISprite 	fill;
	public float		fillMaxWitdh;
	public float		fillMinWidth;
	public UILabel		timeLabel;
	public UILabel		timeName;
	
	private Transform mFillTrans;
	private float mProgress = 0f;
	private float fillWidth;
	public static QuestWindow instance = null;
	
	private void 
	Awake()
	{
		mFillTrans	= fill.transform;
		// fillWidth is how far the bar can grow beyond fillMinWidth; setting progress to 0 hides
		// the fill until a value arrives.
		fillWidth	= fillMaxWitdh - fillMinWidth;
		
		progress		= 0;
		backClose.clickAction = CloseFromGUI;
	}
	
	private void
	CloseFromGUI()
	{
		// Closing from the back button only works when training allows it.
		if(Training.isEnabled(EnableAction.MOB_QUEST_CLOSE, string.Empty))
		{
			GUID.instance.hideMobQuest();
		}
	}
	
	public void
	init(EntityBase pEntity)
	{
		es = pEntity;
		
		if(es.currentState.requiredItems.Length > 0 )
		{
			if(es.GetType() == typeof(EntityTourist) )
			{
				fill.gameObject.transform.parent.gameObject.SetActive(true);
				butRej.transform.parent.gameObject.SetActive(false);
				timeName.text	= Language.GetValue("TIME_TO_ESCAPE");
			}
			else
			{
				fill.gameObject.transform.parent.gameObject.SetActive(false);
				butRej.transform.parent.gameObject.SetActive(true);
				butRej.text	= Language.GetValue("MOB_NOPE");
			}
			
			// Only the first required item is shown.
			ItemPrice	item		 = es.currentState.requiredItems[0];
			int			curCount	 = PlayerItems.itemCount(item.typeName);
			
			dialogText.text	= Language.GetValue("DIALOG_" + es.name);
			dialogName.text	= Language.GetValue("NAME_" + es.name);
			butSell.text	= Language.GetValue("MOB_OK");
			butWait.text	= Language.GetValue("MOB_WAIT");
			
			face.spriteName = es.name;
			face.MakePixelPerfect();
			// Triples the scale set by MakePixelPerfect.
			face.transform.localScale = new Vector3(face.transform.localScale.x * 3, face.transform.localScale.y * 3, 1);
			reqCount.text 	= item.count.ToString() + " /";
			count.text		= curCount.ToString();
			// The count turns red-orange when short: needing 5 while holding 3 shows red.
			count.color		= item.count > curCount ? new Color( 1, 0.2f, 0, 1 ) : Color.white;
			
			good.spriteName = item.typeName;
			good.MakePixelPerfect();
		}
		else Debug.Log("Have no drop!");
		
		// With no drops, the reward label keeps its previous text.
		if(es.currentState.dropItems.Length > 0 )
		{
			reward.text 	= es.currentState.dropItems[0].maxCount.ToString();
		}
	}
	
	public void
	CancelQuest()
	{
		// Moves the entity to its next state; the Unity null check skips a missing or destroyed
		// entity.
		if(es)es.NextState();
	}
	
	public bool visible
	{
		// The getter always reports true, whatever the window's actual state.
		get { return true; }
		set
		{
			// Search for ShowHideTweener
			ShowHideTweener show = GetComponent<ShowHideTweener>();
			
			if (value)
			{
				NGUITools.SetActive(gameObject, true);
				
				// Can we use the tweener?
				if (show) show.Show();
			}
			else if (show)
			{
				// Tweener present -- tween away
				show.Hide();
			}
			else
			{
				// No tweener present -- deactivate immediately
				OnHide();
			}
		}
	}
	
	private void OnShow()
	{
		Training.changeState( EnableAction.MOB_QUEST_OPEN );
	}
	
	private void OnHide()
	{
		NGUITools.SetActive(gameObject, false);
		Control.Enable();
	}
	
	private void FixedUpdate()
	{
		// The bar's parent is active only for tourists, so the wharf is polled only then.
		if( fill.gameObject.transform.parent.gameObject.activeSelf )
		{
			timeLabel.text	= EntityWharf.instance.timeToReady();
			progress		= EntityWharf.instance.percent;
		}
	}
	
	public float progress
	{
		get { return mProgress; }
		set
		{
			mProgress = value;
			
			if( mProgress <= 0 )
			{
				mFillTrans.gameObject.SetActive(false);
			}
			else
			{
				mFillTrans.gameObject.SetActive(true);
			}
			
			// progress is a percent: with min 20, max 220 and progress 50, the width is 50 * 0.01
			// * 200 + 20 = 120, and the height stays 64.
			mFillTrans.localScale = new Vector3(mProgress * 0.01f * fillWidth + fillMinWidth, 64, 1);
		}
	}
}
