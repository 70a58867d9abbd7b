/*
 * Drop target for upgrade items; it accepts drops only while the upgrade window is open and levels
 * the villa up when a drop lands.
 */
using UnityEngine;

public class UpdateItems : DropItemsTail
{
	public override void OnDrop()
    {
        VillaUpdateWindow.instance.LevelUp();
    }
	
	public override bool CheckDrop()
    {
        if (VillaUpdateWindow.instance != null && VillaUpdateWindow.instance.visible)
        {
            return true;
        }
        return false;
    }
}
