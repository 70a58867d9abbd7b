// Stand-in for UIDraggablePanel (NGUI 2.x UI library): a scrollable clipped panel; SetDragAmount scrolls to a relative place (0..1) in its content.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>
	/// updateScrollbars is ignored in this stub, unlike NGUI, which then moves any attached
	/// scrollbars to match the new position.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = GetComponent<UIPanel>();
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		if (panel == null || widgets.Length == 0) return;

		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, 0f);
		foreach (UIWidget w in widgets)
		{
			Vector3 c = transform.InverseTransformPoint(w.transform.position);
			Vector3 half = w.transform.localScale * 0.5f;
			min = new Vector3(Mathf.Min(min.x, c.x - half.x), Mathf.Min(min.y, c.y - half.y), 0f);
			max = new Vector3(Mathf.Max(max.x, c.x + half.x), Mathf.Max(max.y, c.y + half.y), 0f);
		}

		Vector4 clip = panel.clipRange;
		float cx = max.x - min.x > clip.z ? Mathf.Lerp(min.x + clip.z * 0.5f, max.x - clip.z * 0.5f, x) : clip.x;
		float cy = max.y - min.y > clip.w ? Mathf.Lerp(max.y - clip.w * 0.5f, min.y + clip.w * 0.5f, y) : clip.y;
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x + clip.x - cx, pos.y + clip.y - cy, pos.z);
		panel.clipRange = new Vector4(cx, cy, clip.z, clip.w);
	}
}
