using UnityEngine;

public class GetQueue : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Logs this object's render queue once at start for inspection.
		Debug.Log (gameObject.name+"render queue "+renderer.material.renderQueue);
	}
	
}
