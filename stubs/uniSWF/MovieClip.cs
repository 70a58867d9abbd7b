// Stand-in for pumpkin.display.MovieClip (uniSWF): a symbol's timeline of blank placeholder frames with labels and events.
using pumpkin.events;
using pumpkin.swf;

namespace pumpkin.display
{
	public class MovieClip : EventDispatcher
	{
		internal SwfTimeline timeline;
		public int currentFrame;

		public MovieClip(string swf, string symbolName)
		{
			timeline = SwfTimeline.Get(swf, symbolName);
		}

		public int totalFrames { get { return timeline.totalFrames; } }

		public string currentLabel { get { return timeline.labelAt(currentFrame); } }

		public int getFrameLabel(string label)
		{
			return timeline.getFrameLabel(label);
		}

		public virtual void gotoAndStop(int frame)
		{
			currentFrame = frame;
		}
	}
}
