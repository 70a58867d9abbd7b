using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shared materials by name, so an entity whose materials were copied for a highlight can get
/// the shared ones back.
/// </summary>
public class TextureManager : MonoBehaviour
{
	public static TextureManager instance;

	public Material[] sharedMaterials = new Material[0];

	public Dictionary<string, Material> materials = new Dictionary<string, Material>();

	void Awake()
	{
		instance = this;
		foreach (Material material in sharedMaterials)
		{
			if (material != null)
				materials[material.name] = material;
		}
	}
}
