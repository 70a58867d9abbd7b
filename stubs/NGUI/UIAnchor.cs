// Stand-in for UIAnchor (NGUI 2.x UI library): pins its object to a screen side; here only an object to switch on and off.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
