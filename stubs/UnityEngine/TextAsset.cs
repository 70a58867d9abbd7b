// Stand-in for UnityEngine.TextAsset (Unity engine): a text or binary file loaded through Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];

		internal TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
	}
}
