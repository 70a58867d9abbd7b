using UnityEngine;

/// <summary>
/// The lamps around the slot machine. HALF_NORMAL lights every other lamp and swaps the halves
/// slowly; FULL_FAST blinks all lamps together quickly; NONE puts them out.
/// </summary>
public class CasinoLampsController : MonoBehaviour
{
	public enum FlickeringType
	{
		NONE = 0,
		HALF_NORMAL = 1,
		FULL_FAST = 2,
	}

	public GameObject[] lamps;
	public float normalPeriod = 0.5f;
	public float fastPeriod = 0.1f;

	private FlickeringType mAnimationType = FlickeringType.NONE;
	private float nextSwitchTime;
	private bool phase;

	public FlickeringType AnimationType
	{
		get { return mAnimationType; }
		set
		{
			mAnimationType = value;
			phase = true;
			nextSwitchTime = Time.time + Period();
			UpdateLamps();
		}
	}

	void Update()
	{
		if (mAnimationType == FlickeringType.NONE || Time.time < nextSwitchTime)
			return;

		phase = !phase;
		nextSwitchTime = Time.time + Period();
		UpdateLamps();
	}

	private float Period()
	{
		return mAnimationType == FlickeringType.FULL_FAST ? fastPeriod : normalPeriod;
	}

	private void UpdateLamps()
	{
		for (int i = 0; i < lamps.Length; i++)
		{
			bool lit;
			switch (mAnimationType)
			{
				case FlickeringType.HALF_NORMAL:
					lit = (i % 2 == 0) == phase;
					break;
				case FlickeringType.FULL_FAST:
					lit = phase;
					break;
				default:
					lit = false;
					break;
			}
			lamps[i].SetActive(lit);
		}
	}
}
