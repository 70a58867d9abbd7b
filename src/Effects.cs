using UnityEngine;

/// <summary>
/// One-shot effects (dust when something is destroyed...). An effect is made from the prefab of
/// that name, or is an empty object when there is none.
/// </summary>
public class Effects : MonoBehaviour
{
	public static Effects instance;

	public MyObjects prefabs;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// With pLifeTime above 0 the effect removes itself after that many seconds; with 0 the caller
	/// destroys it.
	/// </summary>
	public static GameObject Spawn(string pName, Vector3 pPosition, float pLifeTime = 2f)
	{
		GameObject prefab = instance != null && instance.prefabs != null ? instance.prefabs.GetByName(pName) : null;
		GameObject effect = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject();

		effect.name = pName;
		effect.transform.position = pPosition;

		if (pLifeTime > 0)
			Destroy(effect, pLifeTime);

		return effect;
	}
}
