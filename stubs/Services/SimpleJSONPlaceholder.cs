// Stand-in for the SimpleJSON namespace (SimpleJSON library): src only imports it.
namespace SimpleJSON
{
	internal class SimpleJSONPlaceholder
	{
	}
}
