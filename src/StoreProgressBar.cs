/*
 * Moves an arrow along the local x range from min to max to show how full a storage is, with the
 * fill clamped to 0..1.
 */
using UnityEngine;

public class StoreProgressBar : MonoBehaviour
{
    public GameObject Arrow;
    public float min;
    public float max;

    float mProgress = 0f;
    float progressWidth = 0f;

    void Awake()
    {
        progressWidth = max - min;
    }

    public void calcProgress(EntityStorage storage)
    {
        int pCount = (storage.seedsStorage) ? PlayerItems.seedsCount : PlayerItems.toolsAndProdsCount; 

            // The cast to float makes 3 of 4 give 0.75, and with min -100 and max 100 that puts
            // the arrow at x 50.
            progress = (float)pCount / storage.capacity;
    }
    
    public float progress
    {
        get { return mProgress; }
        set
        {
			if (progressWidth == 0.0f)
				Awake ();
            mProgress = value > 1f ? 1f : value < 0 ? 0 : value;
            Arrow.transform.localPosition = new Vector3(mProgress * progressWidth + min, Arrow.transform.localPosition.y, 0);
        }
    }
}
