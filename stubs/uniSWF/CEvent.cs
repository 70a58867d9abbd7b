// Stand-in for pumpkin.events.CEvent (uniSWF): an event with its type name.
namespace pumpkin.events
{
	public class CEvent
	{
		public const string COMPLETE = "complete";

		public string type;

		public CEvent(string type)
		{
			this.type = type;
		}
	}
}
