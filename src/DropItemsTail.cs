/*
 * A draggable item icon with a trailing chain of sprites. A drag moves the icon and its tail
 * sprites under the drag root, and Update then pins the icon to the scaled mouse position while
 * each tail sprite eases toward the one ahead of it. On release, the drop counts only if the icon
 * ended far enough from the root's origin and CheckDrop agrees; in that case the overridable
 * OnDrop runs. Either way, Hide puts the icon and tail back. Init sets the sprite and, optionally,
 * an owned-versus-required counter.
 */
using UnityEngine;

public class DropItemsTail : MonoBehaviour {

    /// <summary>
    /// Minimum distance, in the icon parent's local units, between the released icon and that
    /// parent's origin for a drop to count.
    /// </summary>
    private const float DROP_DISTANCE_THRESHOLD = 1000;
    /// <summary>
    /// Share per second of the remaining gap that each tail sprite closes; see UpdateTail.
    /// </summary>
    private const float TAIL_SPEED = 6;
    private const float TAIL_STEP_DISTANCE = 200;

    public UISprite icon;
    public UISprite[] tailIcons;
    public UISprite bg;

    private Transform mTrans;
    private Transform mIconTrans;
    public bool mIsDragging = false;
    public bool lockDrag = false;
    private Vector3 startpos;
    /// <summary>
    /// Static, so it is shared by every instance; it is read from the first UIRoot each time a drag
    /// starts.
    /// </summary>
    private static float pixSize;

    public UILabel countMy;
    public UILabel countNeed;

    private Transform mParent;

    private Vector2[] tailDestPoints;
    /// <summary>
    /// Original parents of the tail sprites, cached in Awake so ResetTail can reattach them after a
    /// drag has moved them.
    /// </summary>
    private Transform[] tailParents;


    void Awake()
    {
        mTrans = transform;
        mIconTrans = icon.transform;
        startpos = mIconTrans.localPosition;
        tailDestPoints = new Vector2[tailIcons.Length];
        tailParents = new Transform[tailIcons.Length];

        for (int i = 0; i < tailParents.Length; i++)
        {
            tailParents[i] = tailIcons[i].transform.parent;
        }
    }

    /// <summary>
    /// Tail sprite 0 chases the main icon and each later sprite chases the one before it, which
    /// forms a chain; positions are read before this frame's tail moves.
    /// </summary>
    private void UpdateDestPoints()
    {
        for (int i = 0; i < tailDestPoints.Length; i++)
        {
            if (i > 0)
            {
                tailDestPoints[i] = tailIcons[i - 1].transform.localPosition;
            }
            else
            {
                tailDestPoints[i] = mIconTrans.localPosition;
            }
        }
    }


    /// <summary>
    /// The owned count turns reddish when the player holds fewer than required: owned 3 of 5 shows
    /// "3" in red beside "/5", while 5 of 5 stays white.
    /// </summary>
    public void Init(string itemName, int reqCount)
    {
        countNeed.gameObject.SetActive(true);
        countMy.gameObject.SetActive(true);
        icon.spriteName = itemName;
        countNeed.text = "/"+reqCount;
        int owned = PlayerItems.itemCount(itemName);
        if (reqCount > owned)
        {
            countMy.color = new Color(0.85f, 0.51f, 0.51f);
        }
        else
        {
            countMy.color = Color.white;
        }
        countMy.text = owned.ToString();
        icon.MakePixelPerfect();
    }


    public void Init(string itemName)
    {
        icon.spriteName = itemName;
        countNeed.gameObject.SetActive(false);
        countMy.gameObject.SetActive(false);        
        icon.MakePixelPerfect();
    }

    public void Hide(bool lockItem = true)
    {
        mIsDragging = false;
        // By default the icon stays locked against further drags; Drop passes the current lock, so
        // an unlocked icon can be dragged again and a locked one stays locked.
        lockDrag = lockItem;
        mIconTrans.parent = transform;
        mIconTrans.localPosition = startpos;
        ResetTail();
    }

    public virtual void OnDrop()
    {

    }

    /// <summary>
    /// Hide always runs afterwards, so a rejected drop just snaps the icon back, and the lock state
    /// stays as it was.
    /// </summary>
    private void Drop()
    {
        if (CheckDropDistance())
        {          
            OnDrop();
        }
        Hide(lockDrag);
    }

    /// <summary>
    /// Subclass veto, consulted only once the distance threshold is met; the default accepts.
    /// </summary>
    public virtual bool CheckDrop()
    {
        return true;
    }

    private bool CheckDropDistance()
    {
        // Planar distance of the icon from its parent's origin, with z ignored. At (800, 700) it
        // is about 1063 and passes; at (600, 600) it is about 849 and is rejected.
        float distance = Mathf.Sqrt(Mathf.Pow(mIconTrans.localPosition.x, 2) + Mathf.Pow(mIconTrans.localPosition.y, 2));
        if (distance >= DROP_DISTANCE_THRESHOLD)
        {
            return CheckDrop();
        }
        else
        {
            
            return false;
        }
    }


    /// <summary>
    /// A drag starts only when none is running and the icon is unlocked; later drag events do
    /// nothing, because Update drives the position.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (!mIsDragging && !lockDrag)
        {
            mIsDragging = true;
            mIconTrans.parent = DragDropRoot.root;
            pixSize = UIRoot.list[0].pixelSizeAdjustment;
            for (int i = 0; i < tailDestPoints.Length; i++)
            {
                tailIcons[i].transform.parent = mIconTrans.parent;
            }
        }
    }

    private void UpdateTail()
    {
        UpdateDestPoints();

        for (int i = 0; i < tailIcons.Length; i++)
        {
            float deltaX = tailDestPoints[i].x - tailIcons[i].transform.localPosition.x;
            float deltaY = tailDestPoints[i].y - tailIcons[i].transform.localPosition.y;
                   
            // Each frame closes a fixed share of the remaining gap, so sprites slow as they near
            // their targets. At 60 fps the share is 6 × 1/60 = 0.1, so a gap of 100 becomes 90,
            // then 81.
            tailIcons[i].transform.localPosition += new Vector3(deltaX, deltaY, 0) * TAIL_SPEED * Time.deltaTime;
        }
    }

    private void ResetTail()
    {
        for (int i = 0; i < tailIcons.Length; i++)  
        {
            tailIcons[i].transform.parent = tailParents[i];
            tailIcons[i].transform.localPosition = Vector3.zero;
        }
    }


    public void UpdatePosition()
    {
        // Mouse position is in screen pixels; pixSize scales it into the drag root's units.
        mIconTrans.localPosition = Input.mousePosition * pixSize;
        UpdateTail();
    }

    void Update()
    {
        if (mIsDragging)
        {
            UpdatePosition();
        }
    }

    /// <summary>
    /// Any press or release ends the current drag, and only a release goes on to Drop. A drag after
    /// a press starts again through OnDrag.
    /// </summary>
    void OnPress(bool isPressed)
    {
        mIsDragging = false;

        if (isPressed)
        {
         
        }
        else
        {
            Drop();
        }
    }
}
