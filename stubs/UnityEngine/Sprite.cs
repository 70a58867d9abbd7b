// Stand-in for UnityEngine.Sprite (Unity engine): there is no art here, so a sprite is only a named object.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
