using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tutorial's pointing arrow. This object sits at the bottom-left corner of the GUI, so local
/// positions under it are GUI units from that corner; the arrow is its child. On one point the
/// arrow bobs at it, sideways when horizontal; on several it runs along them again and again.
/// </summary>
public class TArrow : MonoBehaviour
{
	private static TArrow instance;

	/// <summary>
	/// Set while a tutorial step waits for the camera before it shows the arrow.
	/// </summary>
	public static bool waitFlag;

	public GameObject arrow;
	public float speed = 600f;
	public float bob = 30f;

	private List<Vector3> path = new List<Vector3>();
	private bool horizontal;
	private float time;

	void Awake()
	{
		instance = this;
		arrow.SetActive(false);
	}

	public static bool visible
	{
		get { return instance.arrow.activeSelf; }
		set { instance.arrow.SetActive(value); }
	}

	public static void PlayAnim(List<Vector3> points, bool pHorizontal)
	{
		instance.path = new List<Vector3>(points);
		instance.horizontal = pHorizontal;
		instance.time = 0f;
		instance.arrow.transform.localEulerAngles = new Vector3(0f, 0f, pHorizontal ? 90f : 0f);
		visible = true;
		instance.Place();
	}

	public static Vector3 ConvertCoord(Vector3 worldPos)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(worldPos);
		float pixSize = UIRoot.list[0].pixelSizeAdjustment;
		return new Vector3(screen.x * pixSize, screen.y * pixSize, 0f);
	}

	public static Vector3 ConvertGUICoord(Vector3 guiPos)
	{
		Vector3 local = instance.transform.InverseTransformPoint(guiPos);
		return new Vector3(local.x, local.y, 0f);
	}

	/// <summary>
	/// A point of the seed menu, given as a map offset in cells from the entity whose menu is open.
	/// </summary>
	public static Vector3 GetSeedCoord(float x, float y)
	{
		return ConvertCoord(Control.currentTarget.transform.position + new Vector3(x, 0f, y));
	}

	void Update()
	{
		if (arrow.activeSelf && path.Count > 0)
		{
			time += Time.deltaTime;
			Place();
		}
	}

	private void Place()
	{
		if (path.Count == 1)
		{
			float phase = time % 1f;
			float shift = bob * (1f - Mathf.Abs(2f * phase - 1f));
			arrow.transform.localPosition = path[0] + (horizontal ? new Vector3(shift, 0f, 0f) : new Vector3(0f, shift, 0f));
			return;
		}

		float length = 0f;
		for (int i = 1; i < path.Count; i++)
		{
			length += Vector3.Distance(path[i - 1], path[i]);
		}
		float left = length > 0f ? (time * speed) % length : 0f;
		for (int i = 1; i < path.Count; i++)
		{
			float part = Vector3.Distance(path[i - 1], path[i]);
			if (left <= part)
			{
				arrow.transform.localPosition = Vector3.Lerp(path[i - 1], path[i], part > 0f ? left / part : 1f);
				return;
			}
			left -= part;
		}
		arrow.transform.localPosition = path[path.Count - 1];
	}
}
