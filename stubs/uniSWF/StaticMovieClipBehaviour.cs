// Stand-in for StaticMovieClipBehaviour (uniSWF): shows one frame of a symbol, drawn at drawScale.
using UnityEngine;
using pumpkin.display;

public class StaticMovieClipBehaviour : MonoBehaviour
{
	public string swf;
	public string symbolName;
	public int gotoAndStopFrame;
	public Vector2 drawScale = new Vector2(1, 1);

	public void Awake()
	{
		new MovieClip(swf, symbolName).gotoAndStop(gotoAndStopFrame);
	}
}
