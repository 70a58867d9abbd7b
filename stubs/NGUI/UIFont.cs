// Stand-in for UIFont (NGUI 2.x UI library): a font asset, known by its object name.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
