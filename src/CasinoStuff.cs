using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// One cell of a reel. NOTHING is an empty cell and COIN_0 marks a spin that won nothing; the
/// reels draw only the prizes between them.
/// </summary>
public class CasinoStuff : MonoBehaviour
{
	public enum STUFF_TYPE
	{
		NOTHING = 0,
		COIN_1 = 1,
		COIN_2 = 2,
		COIN_3 = 3,
		EXPERIENCE_1 = 4,
		EXPERIENCE_2 = 5,
		RUBY_1 = 6,
		RUBY_2 = 7,
		COIN_0 = 8,
	}

	public UISprite sprite;
	public float looseAlpha = 0.4f;

	private STUFF_TYPE mStuffType = STUFF_TYPE.NOTHING;
	private Vector3 baseScale;
	private bool tweening;

	public STUFF_TYPE StuffType
	{
		get { return mStuffType; }
		set
		{
			mStuffType = value;
			sprite.spriteName = value.ToString().ToLower();
			sprite.enabled = value != STUFF_TYPE.NOTHING;
		}
	}

	/// <summary>
	/// A prize from pFirst up to the last one; pFirst 1 allows every prize.
	/// </summary>
	public static STUFF_TYPE GetRandomStuff(int pFirst)
	{
		return (STUFF_TYPE)Random.Range(pFirst, (int)STUFF_TYPE.COIN_0);
	}

	public void StartTween()
	{
		StopTween();
		baseScale = transform.localScale;
		tweening = true;
		HOTween.To(transform, 0.3f, new TweenParms()
			.Prop("localScale", baseScale * 1.2f)
			.Loops(-1, LoopType.Yoyo));
	}

	public void StartLooseTween()
	{
		StopTween();
		sprite.alpha = looseAlpha;
	}

	public void StopTween()
	{
		if (tweening)
		{
			HOTween.Kill(transform);
			transform.localScale = baseScale;
			tweening = false;
		}
		sprite.alpha = 1f;
	}
}
