// Stand-in for SpriteSheetMovieClipBehaviour (uniSWF): holds a symbol's sprite-sheet clip and advances it one frame per Update.
using UnityEngine;
using pumpkin.display;

public class SpriteSheetMovieClipBehaviour : MonoBehaviour
{
	public string swf;
	public string symbolName;
	public int gotoAndStopFrame;
	public bool playing = true;

	SpriteSheetMovieClip sheet;

	public SpriteSheetMovieClip spriteSheet
	{
		get
		{
			if (sheet == null)
				sheet = new SpriteSheetMovieClip(swf, symbolName);
			return sheet;
		}
	}

	public void Awake()
	{
		spriteSheet.load(swf, symbolName);
		if (playing)
			spriteSheet.gotoAndPlay(gotoAndStopFrame);
		else
			spriteSheet.gotoAndStop(gotoAndStopFrame);
	}

	void Update()
	{
		spriteSheet.advance();
	}
}
