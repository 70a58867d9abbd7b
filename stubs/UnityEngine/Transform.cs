// Stand-in for UnityEngine.Transform (Unity engine): parent and children, local position/rotation/scale and the
// world values made from them (world point = parent's world point of localRotation * (localScale * p) + localPosition).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if ((object)value == parentTransform) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				Attach(value);
				position = pos;
				rotation = rot;
				Vector3 p = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(Div(scale.x, p.x), Div(scale.y, p.y), Div(scale.z, p.z));
				Frames.Guard(gameObject.Refresh);
			}
		}

		internal void Attach(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		internal void SetLocal(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			localPos = position;
			localRot = rotation;
			localScl = scale;
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = Normalized(value); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		/// <summary>
		/// Only a setter here; Unity's localEulerAngles can also be read.
		/// </summary>
		public Vector3 localEulerAngles { set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? Normalized(value) : Quaternion.Inverse(parentTransform.rotation) * Normalized(value); }
		}

		/// <summary>
		/// Internal in this stub, while Unity's lossyScale is public (read-only).
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(localRot) * ((parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPos);
			return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
		}

		/// <summary>
		/// relativeTo is ignored, so only Unity's Space.Self behaviour exists here: the move runs
		/// along the transform's own axes.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += rotation * translation;
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion turn = Quaternion.Euler(eulerAngles);
			localRotation = localRot * turn;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		static Quaternion Normalized(Quaternion q)
		{
			float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n < 1e-6f ? Quaternion.identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}
}
