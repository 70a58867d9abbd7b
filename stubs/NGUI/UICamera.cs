// Stand-in for UICamera (NGUI 2.x UI library): the UI event camera; -1 is the left mouse button, touches count from 0.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static int currentTouchID = -1;
}
