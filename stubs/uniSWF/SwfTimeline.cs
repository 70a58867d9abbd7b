// Stand-in for a uniSWF symbol timeline: with no SWF art, every label asked for gets its own range of blank frames.
using System.Collections.Generic;

namespace pumpkin.swf
{
	internal class SwfTimeline
	{
		public const int FRAMES_PER_LABEL = 10;

		static Dictionary<string, SwfTimeline> timelines = new Dictionary<string, SwfTimeline>();

		List<string> labels = new List<string>();

		public static SwfTimeline Get(string swf, string symbolName)
		{
			string key = swf + " " + symbolName;
			if (!timelines.ContainsKey(key))
				timelines[key] = new SwfTimeline();
			return timelines[key];
		}

		public int totalFrames { get { return labels.Count * FRAMES_PER_LABEL; } }

		public int getFrameLabel(string label)
		{
			bool end = label.EndsWith("_end");
			if (end)
				label = label.Substring(0, label.Length - 4);
			if (!labels.Contains(label))
				labels.Add(label);
			int start = labels.IndexOf(label) * FRAMES_PER_LABEL + 1;
			return end ? start + FRAMES_PER_LABEL - 1 : start;
		}

		public string labelAt(int frame)
		{
			int i = (frame - 1) / FRAMES_PER_LABEL;
			return frame >= 1 && i < labels.Count ? labels[i] : null;
		}
	}
}
