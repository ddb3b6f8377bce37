// Stand-in for the Unity engine (not Unity's code): the UI components the scripts use. Nothing is
// drawn; each control keeps the state, events and layout its callers rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultMaterial;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Material m_Material;
		public bool raycastTarget = true;
		internal float m_FadeAlpha = 1f;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public virtual Material material
		{
			get { return m_Material ? m_Material : s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default"))); }
			set { m_Material = value; }
		}

		/// <summary>Fades the drawn alpha (not color) to alpha over duration seconds.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			// The ignoreTimeScale argument is ignored in this stub: fades always advance by
			// Time.deltaTime, whereas Unity's CrossFadeAlpha uses unscaled time when it is true.
			if (gameObject.activeInHierarchy && duration > 0) StartCoroutine(Fade(alpha, duration));
			else m_FadeAlpha = alpha;
		}
		IEnumerator Fade(float alpha, float duration)
		{
			float start = m_FadeAlpha, t = 0;
			do {
				t += Time.deltaTime;
				m_FadeAlpha = Mathf.Lerp(start, alpha, t / duration);
				yield return null;
			} while (t < duration);
		}

		/// <summary>Hit when the point is inside the rect and every raycast filter up the hierarchy lets it through.</summary>
		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			if (!isActiveAndEnabled || !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera)) return false;
			bool groupsDone = false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.m_Components)
					if (c is ICanvasRaycastFilter f && (!(c is Behaviour b) || b.enabled)) {
						if (c is CanvasGroup g) {
							if (groupsDone) continue;
							groupsDone = g.ignoreParentGroups;
						}
						if (!f.IsRaycastLocationValid(sp, eventCamera)) return false;
					}
			return true;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}

	public class Shadow : UIBehaviour
	{
		[SerializeField] Vector2 m_EffectDistance = new Vector2(1, -1);
		public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }
	}

	/// <summary>Clips its children: presses outside its rect do not reach them.</summary>
	public class Mask : UIBehaviour, ICanvasRaycastFilter
	{
		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint((RectTransform)transform, sp, eventCamera);
		}
	}

	public class GraphicRaycaster : BaseRaycaster
	{
		Canvas Canvas { get { return GetComponent<Canvas>(); } }
		public override Camera eventCamera
		{
			get { Canvas c = Canvas; return c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera; }
		}
		internal override (int, float) SortKey
		{
			get { Canvas c = Canvas; return c.renderMode == RenderMode.ScreenSpaceOverlay ? (1, c.sortingOrder) : (0, c.worldCamera ? c.worldCamera.depth : 0); }
		}

		/// <summary>The canvas's graphics under the point, top-most (last drawn) first.</summary>
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas canvas = Canvas;
			if (!canvas || !canvas.IsShown) return;
			int drawOrder = 0;
			var hits = new List<RaycastResult>();
			foreach (Transform t in canvas.transform.Walk(false))
				foreach (Graphic g in t.gameObject.m_Components.OfType<Graphic>()) {
					drawOrder++;
					if (g.raycastTarget && g.Raycast(eventData.position, eventCamera))
						hits.Add(new RaycastResult { gameObject = g.gameObject, module = this, depth = drawOrder, sortingOrder = canvas.sortingOrder, screenPosition = eventData.position });
				}
			resultAppendList.AddRange(hits.OrderByDescending(h => h.depth));
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler
	{
		public bool interactable = true;
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			// Any pointer button selects here; Unity's Selectable ignores all but the left button
			// and also needs a navigation mode other than None.
			if (interactable && EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		/// <summary>
		/// Any pointer button clicks here and CanvasGroup.interactable is not consulted; Unity's
		/// Button reacts only to the left button and only when the canvas groups above it allow
		/// interaction.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;

		public ToggleGroup group
		{
			get { return m_Group; }
			set {
				if (m_Group) m_Group.m_Toggles.Remove(this);
				m_Group = value;
				if (m_Group) m_Group.m_Toggles.Add(this);
				if (m_Group && m_IsOn) m_Group.NotifyToggleOn(this);
			}
		}

		/// <summary>In a group without allowSwitchOff the last toggle that is on stays on.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set {
				if (m_Group && !value && m_IsOn && !m_Group.allowSwitchOff && !m_Group.m_Toggles.Any(t => t != this && t.m_IsOn)) return;
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group && value) m_Group.NotifyToggleOn(this);
				onValueChanged.Invoke(value);
			}
		}

		protected override void Awake() { if (m_Group && !m_Group.m_Toggles.Contains(this)) m_Group.m_Toggles.Add(this); }
		protected override void OnDestroy() { if (m_Group) m_Group.m_Toggles.Remove(this); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable) isOn = !isOn; }
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		internal readonly List<Toggle> m_Toggles = new List<Toggle>();
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in m_Toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}
	}

	/// <summary>A tap opens a list of the options ("Dropdown List", one "Item i" each); tapping an item picks it.</summary>
	public class Dropdown : Selectable, IPointerClickHandler
	{
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		public class OptionData
		{
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
			public string text;
			public Sprite image;
		}

		public Text captionText;
		public Image captionImage;
		public DropdownEvent onValueChanged = new DropdownEvent();
		[SerializeField] int m_Value;
		List<OptionData> m_Options = new List<OptionData>();
		GameObject m_List;

		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
		public int value
		{
			get { return m_Value; }
			set {
				value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				if (m_Value == value) return;
				m_Value = value;
				RefreshShownValue();
				onValueChanged.Invoke(value);
			}
		}

		public void RefreshShownValue()
		{
			OptionData o = m_Value < m_Options.Count ? m_Options[m_Value] : new OptionData("", null);
			if (captionText) captionText.text = o.text;
			if (captionImage) captionImage.sprite = o.image;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (m_List) Hide();
			else if (IsActive() && interactable) Show();
		}

		public void Show()
		{
			var rt = (RectTransform)transform;
			m_List = new GameObject("Dropdown List", typeof(RectTransform), typeof(Image));
			m_List.transform.SetParent(transform, false);
			bool up = rt.TransformPoint(new Vector3(0, rt.rect.min.y - m_Options.Count * rt.rect.height, 0)).y < 0;
			for (int i = 0; i < m_Options.Count; i++) {
				var item = new GameObject("Item " + i, typeof(RectTransform), typeof(Image), typeof(Item));
				var irt = (RectTransform)item.transform;
				irt.SetParent(m_List.transform, false);
				irt.sizeDelta = rt.rect.size;
				irt.anchoredPosition = new Vector2(0, (up ? m_Options.Count - i : -(i + 1)) * rt.rect.height);
				item.GetComponent<Image>().sprite = m_Options[i].image;
				item.GetComponent<Item>().index = i;
				var label = new GameObject("Item Label", typeof(RectTransform), typeof(Text));
				label.transform.SetParent(irt, false);
				label.GetComponent<Text>().text = m_Options[i].text;
				label.GetComponent<Text>().raycastTarget = false;
			}
		}

		public void Hide()
		{
			if (m_List) Destroy(m_List);
			m_List = null;
		}

		class Item : Selectable, IPointerClickHandler
		{
			public int index;
			public void OnPointerClick(PointerEventData eventData)
			{
				Dropdown d = GetComponentInParent<Dropdown>();
				d.Hide();
				d.value = index;
			}
		}
	}

	/// <summary>Takes typed text while selected; the first text typed after selecting replaces the old.</summary>
	public class InputField : Selectable, ISelectHandler
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public Text textComponent;
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		[SerializeField] string m_Text = "";
		bool m_SelectAll;

		public string text
		{
			get { return m_Text; }
			set {
				value = value ?? "";
				if (textComponent) textComponent.text = value;
				if (m_Text == value) return;
				m_Text = value;
				onValueChanged.Invoke(value);
			}
		}

		public void OnSelect(BaseEventData eventData) { m_SelectAll = true; }

		void Update()
		{
			if (!EventSystem.current || EventSystem.current.currentSelectedGameObject != gameObject) return;
			if (Input.GetKeyDown(KeyCode.Backspace)) text = m_SelectAll ? "" : text.Substring(0, Math.Max(0, text.Length - 1));
			else if (Input.inputString.Length > 0) text = (m_SelectAll ? "" : text) + Input.inputString;
			else return;
			m_SelectAll = false;
		}
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		Vector2 m_PointerStart, m_ContentStart;

		static Rect WorldRect(RectTransform rt)
		{
			Vector3 a = rt.TransformPoint(rt.rect.min), b = rt.TransformPoint(rt.rect.max);
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		/// <summary>0 shows the content's left end, 1 its right end.</summary>
		public float horizontalNormalizedPosition
		{
			get {
				Rect c = WorldRect(content), v = WorldRect((RectTransform)transform);
				if (c.width <= v.width) return v.x > c.x ? 1 : 0;
				return (v.x - c.x) / (c.width - v.width);
			}
			set {
				Rect c = WorldRect(content), v = WorldRect((RectTransform)transform);
				float target = v.x - value * (c.width - v.width);
				float scale = content.parent.lossyScale.x;
				content.anchoredPosition += new Vector2((target - c.x) / (scale == 0 ? 1 : scale), 0);
			}
		}

		public void OnInitializePotentialDrag(PointerEventData eventData) { }

		public void OnBeginDrag(PointerEventData eventData)
		{
			m_PointerStart = eventData.position;
			m_ContentStart = content.anchoredPosition;
		}

		public void OnDrag(PointerEventData eventData)
		{
			content.anchoredPosition = m_ContentStart + new Vector2((eventData.position.x - m_PointerStart.x) / content.parent.lossyScale.x, 0);
			// Dragging moves the content only horizontally and clamps it to the ends, like Unity's
			// Clamped movement type; Unity's ScrollRect defaults to Elastic, which lets content
			// overshoot and spring back, also scrolls vertically and keeps inertia after release.
			horizontalNormalizedPosition = Mathf.Clamp01(horizontalNormalizedPosition);
		}

		public void OnEndDrag(PointerEventData eventData) { }
	}

	public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
	public interface ILayoutGroup : ILayoutController { }
	public interface ILayoutSelfController : ILayoutController { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	/// <summary>Lays its active children out in cells from the top left, row by row.</summary>
	public class GridLayoutGroup : UIBehaviour, ILayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		[SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
		[SerializeField] Vector2 m_Spacing;
		[SerializeField] Constraint m_Constraint;
		[SerializeField] int m_ConstraintCount = 2;
		[SerializeField] TextAnchor m_ChildAlignment;

		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; SetDirty(); } }
		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }
		public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; SetDirty(); } }
		public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = value; SetDirty(); } }
		public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; SetDirty(); } }

		void SetDirty() { LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform); }
		protected override void OnEnable() { SetDirty(); }
		protected override void OnRectTransformDimensionsChange() { SetDirty(); }

		public void SetLayoutHorizontal() { }
		public void SetLayoutVertical()
		{
			var rt = (RectTransform)transform;
			List<RectTransform> items = rt.m_Children.OfType<RectTransform>().Where(c => c.gameObject.activeSelf).ToList();
			int n = Math.Max(1, items.Count);
			Vector2 step = m_CellSize + m_Spacing;
			// This stub has no padding, start corner or start axis: cells always fill rows from
			// the top left, whereas Unity's GridLayoutGroup also offsets by its padding and can
			// start from any corner along either axis.
			int cols = m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount
				: m_Constraint == Constraint.FixedRowCount ? (n + m_ConstraintCount - 1) / m_ConstraintCount
				: Math.Max(1, (int)((rt.rect.width + m_Spacing.x + 0.001f) / step.x));
			cols = Math.Max(1, Math.Min(cols, n));
			int rows = (n + cols - 1) / cols;
			Vector2 need = new Vector2(cols * step.x - m_Spacing.x, rows * step.y - m_Spacing.y);
			float x0 = (rt.rect.width - need.x) * ((int)m_ChildAlignment % 3) / 2f;
			float y0 = (rt.rect.height - need.y) * ((int)m_ChildAlignment / 3) / 2f;
			for (int i = 0; i < items.Count; i++) {
				RectTransform c = items[i];
				c.anchorMin = c.anchorMax = new Vector2(0, 1);
				c.sizeDelta = m_CellSize;
				c.anchoredPosition = new Vector2(x0 + i % cols * step.x + m_CellSize.x * c.pivot.x, -y0 - i / cols * step.y - m_CellSize.y * (1 - c.pivot.y));
			}
		}
	}

	public static class LayoutRebuilder
	{
		static readonly HashSet<RectTransform> dirty = new HashSet<RectTransform>();

		public static void MarkLayoutForRebuild(RectTransform rect) { if (rect) dirty.Add(rect); }

		/// <summary>Runs the layout controllers of the marked rects and their children, as Unity does before drawing.</summary>
		internal static void RebuildDirty()
		{
			for (int pass = 0; pass < 4 && dirty.Count > 0; pass++) {
				RectTransform[] todo = dirty.ToArray();
				dirty.Clear();
				foreach (RectTransform rt in todo)
					if (rt && rt.gameObject.activeInHierarchy) Rebuild(rt);
			}
		}

		static void Rebuild(RectTransform rt)
		{
			foreach (ILayoutController c in rt.gameObject.m_Components.OfType<ILayoutController>().Where(c => ((Behaviour)c).isActiveAndEnabled).ToArray()) {
				c.SetLayoutHorizontal();
				c.SetLayoutVertical();
			}
			foreach (RectTransform child in rt.m_Children.OfType<RectTransform>().ToArray())
				if (child.gameObject.activeInHierarchy) Rebuild(child);
		}
	}
}
