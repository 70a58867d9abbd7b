// Stand-in for the P31RestKit namespace (Prime31 REST kit): src only imports it.
namespace P31RestKit
{
	internal class P31RestKitPlaceholder
	{
	}
}
