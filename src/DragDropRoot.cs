using UnityEngine;

/// <summary>
/// The GUI object that dragged icons are moved under while they follow the pointer.
/// </summary>
public class DragDropRoot : MonoBehaviour
{
	public static Transform root;

	void Awake()
	{
		root = transform;
	}
}
