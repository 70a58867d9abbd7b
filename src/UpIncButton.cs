/*
 * On press, hides StoreInc and upgrades the storage, then calls ShowStore on success or notEnought
 * on failure.
 */
using UnityEngine;

public class UpIncButton : MonoBehaviour
{
    public EntityStorage storage;
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
			GUID.instance.HideStoreInc();
			if (!storage.upGrade())
			{
				GUID.instance.notEnought(EntityTypes.STORAGE, storage);
			}
			else
			{
				GUID.instance.ShowStore(true, storage);
			}
        }
    }
}
