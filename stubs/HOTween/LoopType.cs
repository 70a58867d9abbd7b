// Stand-in for Holoville.HOTween.LoopType (HOTween 1.x tween library): Restart starts each loop over, Yoyo plays every other loop backwards.
namespace Holoville.HOTween
{
	public enum LoopType
	{
		Restart,
		Yoyo
	}
}
