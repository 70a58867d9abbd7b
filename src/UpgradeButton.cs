/*
 * On press, opens the upgrade window for the assigned storage.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour
{
    public EntityStorage storage;
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
			GUID.instance.ShowStoreInc(storage);
        }
    }
}
