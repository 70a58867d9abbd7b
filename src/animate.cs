using UnityEngine;

public class animate : MonoBehaviour {


	// Use this for initialization
	void Start () 
	{
		// Needs a legacy Animation component with a clip of this name on the same object.
		animation.Play("ArmatureAction_002");
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
