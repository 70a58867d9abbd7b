/*
 * Makes an item slot in the villa upgrade window draggable, with a chain of tail sprites trailing
 * the dragged icon. init fills the slot from an item name and a required count, and OnDrag starts
 * a drag by moving the icon and its tail into the shared drag root. Update then moves the icon to
 * the pointer each frame and lets the tail follow. OnPress ends the drag, and a release puts the
 * icon and tail back through Hide and ResetTail.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to an object will make it draggable.
/// </summary>

public class DragDropItem : MonoBehaviour
{
	/// <summary>
	/// Fraction of the remaining gap a tail icon closes per second; at 60 fps each frame closes
	/// 6/60, about 10%.
	/// </summary>
	private const float TAIL_SPEED = 6f;
	private const float TAIL_STEP_DISTANCE = 200;
	
	public UISprite icon;
    public UISprite[] tailIcons;
    public UISprite bg;
    private Transform mTrans;
    private Transform mIconTrans;

    public bool mIsDragging;
    private Vector3 startpos;

    /// <summary>
    /// Static, so every item shares it; it is read from the first UIRoot when a drag starts and
    /// turns pointer pixels into drag-root local units.
    /// </summary>
    private static float pixSize;
    public UILabel countMy;
    public UILabel countNeed;

    private Transform mParent;

	private Vector2[] tailDestPoints;
	/// <summary>
	/// Original parents of the tail icons, so ResetTail can put them back after the drag root
	/// borrowed them.
	/// </summary>
	private Transform[] tailParents;
	
    void Awake()
    {
        mTrans = transform;
		mIconTrans = icon.transform;
		
		tailDestPoints = new Vector2[tailIcons.Length];
		tailParents = new Transform[tailIcons.Length];
		
		for(int i = 0; i < tailParents.Length; i++)
		{
			tailParents[i] = tailIcons[i].transform.parent;
		}
    }

	/// <summary>
	/// Builds a follow chain: the first tail icon aims at the dragged icon and each later one at
	/// the icon before it, read each frame, so the tail trails with a lag.
	/// </summary>
	void UpdateDestPoints()
	{
		for(int i = 0; i < tailDestPoints.Length; i++)
		{
			if(i>0)
			{
				tailDestPoints[i] = (Vector2)tailIcons[i-1].transform.localPosition;
			}
			else
			{
				tailDestPoints[i] = (Vector2)mIconTrans.localPosition;
			}
		}
	}
	
	public void init(string itemName = null, int reqCount = 0)
    {
        // A null or empty name makes an empty placeholder slot: icon off, no counts, half-faded
        // background.
        if (string.IsNullOrEmpty(itemName))
        {
            icon.gameObject.SetActive(false);
            countMy.text = countNeed.text = string.Empty;
            bg.alpha = 0.5f;
            return;
        }

        bg.alpha = 1f;
        icon.gameObject.SetActive(true);
        icon.spriteName = itemName;		
        countNeed.text = '/'+reqCount.ToString();
		int owned=PlayerItems.itemCount(itemName);
        countMy.text = owned.ToString();
        // Shows the owned count in red when it is short, e.g. need 5 and own 3 shows a red "3"
        // beside "/5".
        if (reqCount > owned) countMy.color = new Color(0.85f, 0.51f, 0.51f);
        else countMy.color = Color.white;
		
	    icon.MakePixelPerfect();

    }

	public void Hide()
	{
		mIsDragging = false;
		mIconTrans.parent = transform;
		mIconTrans.localPosition = startpos;
		
		ResetTail();
	}
	
    void Drop()
    {
		Hide();
    }

    /// <summary>
    /// Only the first drag event starts a drag; later deltas are ignored because Update follows the
    /// pointer directly.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (!mIsDragging)
        {
            mIsDragging = true;
            mIconTrans.parent = DragDropRoot.root;
            pixSize = UIRoot.list[0].pixelSizeAdjustment;
			
			for(int i = 0; i < tailDestPoints.Length; i++)
			{
				// Tail icons get the same parent as the icon so their local positions share one
				// space, which the subtraction in UpdateTail relies on.
				tailIcons[i].transform.parent = mIconTrans.parent;
			}
        }
    }

    void UpdateTail()
	{
		UpdateDestPoints();
		
		for(int i = 0; i < tailIcons.Length; i++)
		{
			float x, y;
			x = tailDestPoints[i].x - tailIcons[i].transform.localPosition.x;
			y = tailDestPoints[i].y - tailIcons[i].transform.localPosition.y;
			// Moves each icon a share of its gap each frame, so it slows as it nears its target
			// and does not overshoot at normal frame rates.
			tailIcons[i].transform.localPosition += new Vector3(x, y, 0) * TAIL_SPEED * Time.deltaTime;
		}
	}
	
	void ResetTail()
	{
		for(int i = 0; i < tailIcons.Length; i++)
		{
			tailIcons[i].transform.parent = tailParents[i];
			tailIcons[i].transform.localPosition = startpos;
		}
	}

    public void UpdatePosition()
    {
        mIconTrans.localPosition = new Vector3(
            Input.mousePosition.x * pixSize,
            Input.mousePosition.y * pixSize,
            mIconTrans.localPosition.z
            );
		
		UpdateTail();
    }

    void Update()
    {
        if (mIsDragging)
        {
            UpdatePosition();
        }
    }

    void OnPress(bool isPressed)
    {
        // Any press or release ends dragging, and only a release also puts the icon back.
        mIsDragging = false;
        if (!isPressed)
        {
            Drop();
        }
    }    


}
