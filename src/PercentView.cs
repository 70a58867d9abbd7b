using System;

/// <summary>
/// One animation of a situation: the frame label name (and optional symbol) that the state player
/// plays, shown from percent of the state timer on.
/// </summary>
[Serializable]
public class PercentView
{
	public string name = string.Empty;
	public string SymbolName = string.Empty;
	public float percent;
	public bool playSound;
	public loopType loop;
	public mirrorType mirrorLR;
	public float delayMin;
	public float delayDelta;
}
