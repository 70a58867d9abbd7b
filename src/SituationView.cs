using System;

/// <summary>
/// A named situation of a state (default, moving, eating...) with the views it plays.
/// </summary>
[Serializable]
public class SituationView
{
	public string name = string.Empty;
	public AnimationSituation situation;
	public AnimationType animation;
	public PercentView[] views = new PercentView[0];
	public float PlayTime;
	public int AutoUseChance;
}
