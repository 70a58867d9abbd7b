/*
 * A seed-menu entry that shows one item's icon and labels and lets the player drag that icon out
 * of the menu. `init` fills the entry. Pressing saves the icon's resting position and may show a
 * hint. The first drag moves the icon under `DragDropRoot.root` and registers the entry as
 * `Control.instance.activeItem`. `UpdatePosition` moves the icon to the mouse. Releasing measures
 * how far the icon moved, passes that distance to `GUID.SeedMenu.CheckDrop`, then `Hide` puts the
 * icon back.
 */
using UnityEngine;
using Holoville.HOTween;

public class GardenBedItem : MonoBehaviour {
	
	public UISprite icon;
	public UISprite bg;
	
	public PlaintState useInState;
	
	Transform mTrans;
	Transform mIconTrans;
	public bool mIsDragging = false;
	Vector3 startpos;
	public GameObject myItem;
	public EntityTypes whoItem;
	
	public string sowName = "wheat";
	
	private bool isAvalible = true;
	
	/// <summary>
	/// Shared by all entries and refreshed on each drag start from the first `UIRoot`;
	/// `UpdatePosition` relies on it being set by `OnDrag` first.
	/// </summary>
	static float pixSize;
	
	public UILabel count;
	public UILabel x;
	public UILabel mult;
	
	bool hintShown;
	
	public bool avalible{
		get{ return isAvalible; }
		set{ 
			isAvalible = value;
			
			// Turning the collider off stops NGUI press and drag events reaching a locked entry;
			// the colours only dim it.
			if (value){
				collider.enabled = true;
				bg.color = icon.color = Color.white;
			} else { 
				collider.enabled = false;		
				icon.color = new Color(0.58f,0.58f,0.58f, 0.58f);
				bg.color = new Color(1,1,1, 0.31f);
			}
		}
	}
	
	
	void Awake(){
		mTrans = transform;
		mIconTrans = icon.transform;
	}
	
	
	public void init(menuState state, EntityTypes whoCall){
		NGUITools.SetActive(gameObject, true);
		icon.depth = 20;
		
		sowName = state.name;
		icon.spriteName = (state.icon != null ) ? state.icon : state.name;
		
		count.password = false;
		icon.MakePixelPerfect();
		
		myItem = state.obj;
		useInState = state.state;
		whoItem = whoCall;
		
		if(myItem!=null)
		{
			EntityBase eb=myItem.GetComponent<EntityBase>();
			// Clearing `myItem` here means `OnPress` skips the hint for an entity that has a
			// non-empty `myBuilding`.
			if(eb!=null && eb.myBuilding!=string.Empty) myItem=null;
		}
		
		// Below the required level only the level text shows. Otherwise factories show an "x"
		// multiplier unless `count` is "1", and other callers show stock except for `READY`
		// states.
		if (Player.instance.level < state.minLevel){
			
			count.text = Language.GetValue("LEV", state.minLevel.ToString());		
			avalible = false;
			
			NGUITools.SetActive(count.gameObject, true);
			NGUITools.SetActive(x.gameObject, false);
			NGUITools.SetActive(mult.gameObject, false);
			
		} else {
			
			avalible = true;
			
			if (whoCall == EntityTypes.FACTORY){
				
				if ( state.count != "1"){
					
					NGUITools.SetActive(x.gameObject, true);
					NGUITools.SetActive(mult.gameObject, true);

					mult.text = state.count;
				} else {
					
					NGUITools.SetActive(x.gameObject, false);
					NGUITools.SetActive(mult.gameObject, false);
				}
				
				NGUITools.SetActive(count.gameObject, false);
				
			}else{				
				
				NGUITools.SetActive(x.gameObject, false);
				NGUITools.SetActive(mult.gameObject, false);
				
				if (state.state == PlaintState.READY){
					NGUITools.SetActive(count.gameObject, false);
				}else{				
					NGUITools.SetActive(count.gameObject, true);
				}
				
				// Stock is looked up by the icon's sprite: state.icon, or the state name without one.
				count.text = PlayerItems.itemCount(icon.spriteName).ToString();
			}
		
		}
	
	}
	
	/// <summary>
	/// Restores the icon to the slot position saved on press and releases the global active item.
	/// </summary>
	public void Hide(){
		mIsDragging = false;
		mIconTrans.parent = transform;
		mIconTrans.localPosition = startpos;
		if (hintShown) GUID.Hint.visible = false;
		Control.instance.activeItem = null;
	}
	
	
	void Drop()
	{
		icon.depth = 20;
		mIconTrans.parent = transform;
		// The icon is measured after returning to this item's space, so a release at the starting
		// spot gives a distance near 0.
		float dist = Vector3.Distance(mIconTrans.localPosition, startpos);
		GUID.SeedMenu.CheckDrop(dist);
		
		Hide();
	}
	
	void OnDrag (Vector2 delta){		
		
		

		// In NGUI's numbering this accepts the left mouse button (-1) and touches (0 and up) but
		// not right or middle buttons. The `mIsDragging` check lets only the first drag event of a
		// press do the set-up.
		if( UICamera.currentTouchID > -2 && Training.isEnabled(EnableAction.FACTORY_ADD) && mIsDragging == false){
			
			if (hintShown) GUID.Hint.visible = false;
			
			icon.depth = 99;
			mIsDragging = true;
			mIconTrans.parent = DragDropRoot.root;
			// Sent through the parent so the sibling entries and the menu can react to a drag
			// starting.
			mTrans.parent.BroadcastMessage("CheckDrag", SendMessageOptions.DontRequireReceiver);
			Control.instance.activeItem = this;
			
			pixSize = UIRoot.list[0].pixelSizeAdjustment;

		}
	}
	
	
	public void UpdatePosition() {

		// With `pixSize` 2, a mouse at (400, 300) puts the icon at (800, 600) under the drag root.
		mIconTrans.localPosition = Input.mousePosition * pixSize;

	}
	
	
	void OnPress( bool isPressed  ){
		
			if (Training.isEnabled(EnableAction.FACTORY_ADD)){
			// Each press or release resets dragging, so a new press always starts undragged.
			mIsDragging = false;
			
			if (!isPressed){
				Drop(); 

			}else{
				
				Control.GUIClick=true;

				startpos = mIconTrans.localPosition;
				
				if (myItem!=null){

				if (!GUID.Hint.init(myItem.GetComponent<EntityBase>(), sowName)) {
					GUID.Hint.visible = false;
				}else{
					hintShown=true;
					// The entry's world position is converted into the hint's parent space; the
					// hint keeps its own z depth.
					Vector3 hintPos = GUID.Hint.transform.parent.InverseTransformPoint(mTrans.position);
					
					GUID.Hint.transform.localPosition = new Vector3(hintPos.x, hintPos.y, GUID.Hint.transform.localPosition.z);
					GUID.Hint.visible = true;
					}
				}
				
			}
		}
		
	}
	
}
