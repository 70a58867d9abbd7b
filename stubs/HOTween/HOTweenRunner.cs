// Stand-in for the object HOTween (HOTween 1.x tween library) keeps in the scene: it advances every tween once a frame.
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
