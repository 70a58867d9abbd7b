// Stand-in for Prime31.JsonObject (Prime31 plugins): a string-keyed dictionary of decoded JSON values.
using System.Collections.Generic;

namespace Prime31
{
	public class JsonObject : Dictionary<string, object>
	{
	}
}
