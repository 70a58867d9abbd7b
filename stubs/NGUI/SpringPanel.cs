// Stand-in for SpringPanel (NGUI 2.x UI library): the spring that eases a dragged panel back into place; only enabled/disabled here.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
}
