// Stand-in for UIPanel (NGUI 2.x UI library): holds the clipping rectangle of its widgets (centre x, y, width, height).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}
