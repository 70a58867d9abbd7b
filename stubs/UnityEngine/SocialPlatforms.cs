// Stand-in for the namespace UnityEngine.SocialPlatforms (Unity engine): imported by src/ but none of its types
// are used; the placeholder only makes the namespace exist.
namespace UnityEngine.SocialPlatforms
{
	internal static class Placeholder
	{
	}
}
