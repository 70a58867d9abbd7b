/*
 * Runs RepairWindow.instance.repair on press-down rather than on release.
 */
using UnityEngine;

public class RWButtonOk : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if (isPressed) RepairWindow.instance.repair();
	}
}
