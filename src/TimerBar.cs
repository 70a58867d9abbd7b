/*
 * Shows progress, remaining time and boost cost for one entity, polling that entity every frame in
 * `Update`. It closes itself when progress reaches 100. Closing deactivates the bar and drops the
 * target, which stops the polling.
 */
using UnityEngine;
using Holoville.HOTween;

public class TimerBar : MonoBehaviour {
	
	public UISprite Fill;
	
	public float FillMaxWitdh;
	public float FillMinWidth = 0f;
	
	//NGUI labels
	public UILabel nameLabel;
	public UILabel timeLabel;
	public UILabel costLabel;
	public UISprite rubyIcon;
	
	private Transform mFillTrans;
	private float mProgress = 0.0f;
	
	private float FillWidth;

	
	/// <summary>
	/// Set in `Awake`, so it refers to the last bar that woke.
	/// </summary>
	static public TimerBar instance;
	
	private EntityBase myTarget;

	public float progress
	{
		get
		{
			return mProgress;
		}
		set
		{
			mProgress = value;
						
			if (mProgress <= 0f){
				mFillTrans.gameObject.SetActive(false);
			}else{
				mFillTrans.gameObject.SetActive(true);
			}
			
			// Progress runs from 0 to 100. With `FillMaxWitdh` 200 and `FillMinWidth` 0, a
			// progress of 50 gives a width of 0.5 × 200 + 0 = 100. A progress of 0 or less hides
			// the fill.
			mFillTrans.localScale = new Vector3(mProgress * 0.01f * FillWidth + FillMinWidth ,64, 1); // Slice Sprites 64 - стабильное значение высоты (UI Atlas  Timer_Bar_01)
		}
	}

	void Awake()
	{
		mFillTrans = Fill.transform;
		FillWidth = FillMaxWitdh - FillMinWidth;
		progress = 0f;
		instance=this;
	}
	
	public void init(EntityBase pEntity)
	{
		//имя товара или строения
		myTarget = pEntity;
		
		
		// Fruit states use the entity's own name, "up_" states a shared upgrade title, and villa
		// repairs a build title; anything else looks up the state name.
		if(myTarget.currentState.name == "fruit"){
			nameLabel.text = Language.GetValue(myTarget.name);
		}else if (myTarget.currentState.name.Contains("up_")){
			nameLabel.text = Language.GetValue("UPGRADE");
		}else if(pEntity.GetComponent<EntityVilla>()!=null && myTarget.currentState.name == "repair"){			
			nameLabel.text = Language.GetValue("SQ_BUILD");
		}else{	
			nameLabel.text = Language.GetValue(myTarget.currentState.name);
		}
		
		var c=GetComponent<ShowHideTweener>();
		if(c)
		{
			c.Show();
			
		}
	}
	
	public void close()
	{
		OnHide();
	}
	
	
	void Update(){
		
		if (myTarget != null){
			
			//update time
			timeLabel.text = myTarget.timeToReady();		
			progress = myTarget.percent;
			
			//update cost
			
			costLabel.text = myTarget.boostPrice().ToString();
			// A price of 0 reads as free and hides the ruby icon. Checking `activeSelf` first
			// avoids calling `SetActive` every frame.
			if(costLabel.text == "0"){
				costLabel.text = Language.GetValue("FREE");
				if (rubyIcon.gameObject.activeSelf) rubyIcon.gameObject.SetActive(false);
			}else{
				if (!rubyIcon.gameObject.activeSelf) rubyIcon.gameObject.SetActive(true);
			}
			
			
			
			if (progress >= 100f){
				
				// The entity is told to open its menu on the next state change before the bar
				// closes.
				myTarget.openMenuOnStateChange = true;				
				close();
			}
		}	
		
	}
	
	
	void OnShow()
	{
		Training.changeState(EnableAction.ENTITY_TIMER_SHOW);	
	}
	
	void OnHide()
	{
		NGUITools.SetActive(gameObject, false);
		myTarget = null;	
	}	
	
	
	public void doBoost() {
		
		// The bar closes even when there is no target to boost.
		if (myTarget){
			myTarget.boost();
		}
		
		close();
		
	}
	
	
}
