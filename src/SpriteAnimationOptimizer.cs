/*
 * Only holds an inspector reference to a StatePlayerAnim and has no behaviour of its own.
 */
using UnityEngine;

public class SpriteAnimationOptimizer : MonoBehaviour {


    public StatePlayerAnim animPlayer;

}
