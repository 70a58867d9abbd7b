// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be switched on and off; a script gets
// OnEnable/OnDisable when the switch changes on an active object.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null) Frames.Guard(m.EnabledChanged);
			}
		}
	}
}
