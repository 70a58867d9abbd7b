/*
 * Holds two integers per wall; nextTo starts at -1.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
	public int myTerr;
	public int nextTo=-1;
}
