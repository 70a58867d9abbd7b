/*
 * Opens the villa upgrade window when this button is pressed, but not while training is active.
 */
using UnityEngine;

public class OpenVillaUpdateWindow : MonoBehaviour
{
    public UILabel label;

    void OnPress()
    {
		if (Training.Active) {
			return;
		}
        VillaWindow.instance.OpenVillaUpdateWindow();
    }
}
