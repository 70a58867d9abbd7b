/*
 * Lets the player drag an item sprite to the left to put it up for sale in the town shop, but only
 * while training allows TOWNSHOP_ADD for that sprite.
 */
using UnityEngine;

public class StoreShopItem : MonoBehaviour
{
    public UISprite item;
    public UILabel count;
    float xPos = 0f;
    private static float pixSize = 0f;
    
    private bool mIsDragging;
    
    void OnDrag(Vector2 delta)
    {
        if (Training.isEnabled(EnableAction.TOWNSHOP_ADD, item.spriteName) && UICamera.currentTouchID > -2)
        {
            if (!mIsDragging)
            {
                mIsDragging = true;
                // The first drag event only starts the drag and resets the offset; pixSize is
                // static and shared by all items.
                pixSize = UIRoot.list[0].pixelSizeAdjustment;
                xPos = 0;
            }
            else 
            {
                item.transform.localPosition += (Vector3) delta * pixSize;
                // xPos sums raw deltas and is scaled only on release: a total of -250 with
                // adjustment 1 passes the -200 threshold.
                xPos += delta.x;
            }
        }
    }
    
    void OnPress(bool isPressed)
    {
        if (Training.isEnabled(EnableAction.TOWNSHOP_ADD, item.spriteName))
        {
        if (isPressed)
        {
            // The drag state resets only while the player owns more of the item than already sits
            // in shop slots.
            if (PlayerItems.itemCount(item.spriteName) > TownShop.instance.inSlotCount(item.spriteName))
            {
                mIsDragging = false;
            }
        }
        else
        {
            // Counts as a drop when total movement is more than 200 UI units to the left. The
            // sprite always snaps back, and the movement counts from zero again.
            if (xPos * UIRoot.list[0].pixelSizeAdjustment < -200f)
            {
                TownShop.instance.addToSell(item.spriteName);
                
            }
            else 
            {
                Debug.Log ("NotDropped!");
            }
            item.transform.localPosition = Vector3.zero;
            xPos = 0;
        }
    }
    }
}
