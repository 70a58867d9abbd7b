// Stand-in for pumpkin.display.AnimInfo (uniSWF): one named animation of a sprite sheet, as a list of frame ids.
namespace pumpkin.display
{
	public class AnimInfo
	{
		public string name;
		public int animId;
		public int[] frameIDs = new int[0];
	}
}
