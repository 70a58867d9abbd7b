// Stand-in for the uniSWF sprite-sheet clip: plays named frame lists one frame per update and dispatches COMPLETE at the end.
using System.Collections;
using pumpkin.events;
using pumpkin.swf;

namespace pumpkin.display
{
	public class SpriteSheetMovieClip : MovieClip
	{
		public ArrayList anims = new ArrayList();
		public Hashtable animNameMap = new Hashtable();
		public bool loop;

		int[] frames;
		int index;
		bool isPlaying;

		public SpriteSheetMovieClip(string swf, string symbolName) : base(swf, symbolName) { }

		internal void load(string swf, string symbolName)
		{
			SwfTimeline symbol = SwfTimeline.Get(swf, symbolName);
			if (symbol == timeline)
				return;
			timeline = symbol;
			anims = new ArrayList();
			animNameMap = new Hashtable();
		}

		public int addAnim(string name)
		{
			AnimInfo ai = new AnimInfo();
			ai.name = name;
			ai.animId = anims.Count;
			anims.Add(ai);
			animNameMap[name] = ai.animId;
			return ai.animId;
		}

		public void playAnim(int id)
		{
			frames = ((AnimInfo)anims[id]).frameIDs;
			index = 0;
			if (frames.Length > 0)
				currentFrame = frames[0];
			isPlaying = true;
		}

		public void playAnim(string name)
		{
			playAnim((int)animNameMap[name]);
		}

		public void stop()
		{
			isPlaying = false;
		}

		public void gotoAndPlay(int frame)
		{
			frames = null;
			currentFrame = frame;
			isPlaying = true;
		}

		public override void gotoAndStop(int frame)
		{
			frames = null;
			isPlaying = false;
			base.gotoAndStop(frame);
		}

		internal void advance()
		{
			if (!isPlaying)
				return;
			if (frames == null)
			{
				currentFrame = totalFrames > 0 ? (currentFrame + 1) % totalFrames : 0;
			}
			else if (index + 1 < frames.Length)
			{
				currentFrame = frames[++index];
			}
			else if (loop && frames.Length > 0)
			{
				index = 0;
				currentFrame = frames[0];
			}
			else
			{
				isPlaying = false;
				dispatchEvent(new CEvent(CEvent.COMPLETE));
			}
		}
	}
}
