// Stand-in for the Unity engine (not Unity's code): the transform hierarchy, RectTransform's anchors
// and rects, canvases sized from Screen (world space is screen pixels), cameras and RectTransformUtility.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) return;
			m_Parent.m_Children.Remove(this);
			m_Parent.m_Children.Insert(Mathf.Clamp(index, 0, m_Parent.m_Children.Count), this);
			UI.LayoutRebuilder.MarkLayoutForRebuild(m_Parent as RectTransform);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string n in path.Split('/')) {
				t = t.m_Children.FirstOrDefault(c => c.name == n);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>This transform and its descendants, depth first (children after their parent, in sibling order).</summary>
		internal IEnumerable<Transform> Walk(bool includeInactive)
		{
			if (!includeInactive && !gameObject.m_ActiveSelf) yield break;
			yield return this;
			foreach (Transform c in m_Children.ToArray())
				foreach (Transform t in c.Walk(includeInactive)) yield return t;
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (newParent == m_Parent) return;
			Vector3 pos = position, scale = lossyScale;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else Engine.Roots.Remove(gameObject);
			m_Parent = newParent;
			if (newParent != null) newParent.m_Children.Add(this);
			else Engine.Roots.Add(gameObject);
			if (worldPositionStays) {
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				position = pos;
			}
			UI.LayoutRebuilder.MarkLayoutForRebuild(newParent as RectTransform);
			Engine.RefreshActivation(gameObject);
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public virtual Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		/// <summary>
		/// This reads and writes the local rotation, and nothing in this stub uses it for
		/// positions; in Unity, rotation is the world rotation, and every parent's rotation turns
		/// its children's positions.
		/// </summary>
		public Quaternion rotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		/// <summary>
		/// Points are only scaled and offset here, so a rotated parent places its children as if it
		/// were unrotated, unlike Unity's TransformPoint.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = p - position, s = lossyScale;
			return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
		}
	}

	public sealed class RectTransform : Transform
	{
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchoredPosition;
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		Vector2? m_LastSize;

		/// <summary>A root canvas (one under no other canvas) covers the screen: its size is the screen's and its centre the screen's centre.</summary>
		bool IsScreenCanvas
		{
			get {
				if (gameObject.GetComponent<Canvas>() == null) return false;
				for (Transform t = m_Parent; t != null; t = t.m_Parent)
					if (t.gameObject.GetComponent<Canvas>() != null) return false;
				return true;
			}
		}

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
		public Vector2 sizeDelta
		{
			get { return IsScreenCanvas ? new Vector2(Screen.width, Screen.height) / gameObject.GetComponent<Canvas>().scaleFactor : m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		Rect ParentRect { get { return m_Parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

		public Rect rect
		{
			get {
				Rect pr = ParentRect;
				Vector2 size = IsScreenCanvas ? sizeDelta : Vector2.Scale(pr.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		Vector2 AnchorReference
		{
			get {
				Rect pr = ParentRect;
				Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
				return pr.min + Vector2.Scale(pr.size, a);
			}
		}

		public override Vector3 localPosition
		{
			get {
				if (IsScreenCanvas) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
				Vector2 p = AnchorReference + m_AnchoredPosition;
				return new Vector3(p.x, p.y, m_LocalPosition.z);
			}
			set {
				m_AnchoredPosition = (Vector2)value - AnchorReference;
				m_LocalPosition.z = value.z;
			}
		}

		/// <summary>Sends OnRectTransformDimensionsChange to the objects whose rect size changed since the last frame, and to everything under them.</summary>
		internal static void CheckDimensions()
		{
			foreach (GameObject root in Engine.Roots.ToArray()) CheckDimensions(root.transform, false);
		}
		static void CheckDimensions(Transform t, bool parentChanged)
		{
			if (!t || !t.gameObject.activeInHierarchy) return;
			if (t is RectTransform rt) {
				Vector2 size = rt.rect.size;
				parentChanged |= rt.m_LastSize.HasValue && rt.m_LastSize.Value != size;
				rt.m_LastSize = size;
			}
			if (parentChanged) Messages.Send(new[] { t.gameObject }, "OnRectTransformDimensionsChange", false);
			foreach (Transform child in t.m_Children.ToArray()) CheckDimensions(child, parentChanged);
		}
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public float scaleFactor = 1f;
		/// <summary>A camera canvas whose camera is off is not drawn, so it takes no input either.</summary>
		public bool IsShown { get { return isActiveAndEnabled && (renderMode == RenderMode.ScreenSpaceOverlay || !worldCamera || worldCamera.isActiveAndEnabled); } }
	}

	public sealed class Camera : Behaviour
	{
		public float depth;
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera")); }
		}
	}

	public sealed class AudioListener : Behaviour { }

	public static class RectTransformUtility
	{
		/// <summary>
		/// The camera is ignored and the result is always true, because world space here is screen
		/// pixels; Unity casts a ray through the camera for camera and world-space canvases, and
		/// returns false when the ray misses the rect's plane.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
		{
			Vector3 s = rect.lossyScale;
			if (s.x == 0 || s.y == 0) return false;
			ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
			return rect.rect.Contains(local);
		}
		/// <summary>
		/// The rect is returned as it is; Unity snaps it to whole screen pixels.
		/// </summary>
		public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) { return rectTransform.rect; }
	}
}
