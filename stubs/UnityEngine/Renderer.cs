// Stand-in for UnityEngine.Renderer (Unity engine): draws nothing; keeps its materials. As in Unity, reading
// material (or materials) first replaces the shared materials with this renderer's own copies named "<name> (Instance)".
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = { new Material() };
		[NonSerialized] bool instanced;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0) shared = new Material[1];
				shared[0] = value;
				instanced = false;
			}
		}

		public Material material { get { return materials.Length > 0 ? shared[0] : null; } }

		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					instanced = true;
					for (int i = 0; i < shared.Length; i++)
						if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
				}
				return (Material[])shared.Clone();
			}
		}
	}
}
