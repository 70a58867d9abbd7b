// Stand-in for pumpkin.events.EventDispatcher (uniSWF): keeps listeners by event type and calls them on dispatch.
using System.Collections.Generic;

namespace pumpkin.events
{
	public class EventDispatcher
	{
		public delegate void EventCallback(CEvent e);

		Dictionary<string, List<EventCallback>> listeners = new Dictionary<string, List<EventCallback>>();

		public void addEventListener(string type, EventCallback callback)
		{
			if (!listeners.ContainsKey(type))
				listeners[type] = new List<EventCallback>();
			listeners[type].Add(callback);
		}

		public void removeAllEventListeners(string type)
		{
			listeners.Remove(type);
		}

		public void dispatchEvent(CEvent e)
		{
			if (!listeners.ContainsKey(e.type))
				return;
			foreach (EventCallback callback in listeners[e.type].ToArray())
				callback(e);
		}
	}
}
