// Stand-in for the Unity engine (not Unity's code): the event system. Raycasters find the top-most
// raycast target under a screen point; pointer presses, moves and releases from the host become
// down/up/click/enter/exit and drag events, sent through ExecuteEvents and bubbling as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

	/// <summary>
	/// Unity's BaseEventData is built around its EventSystem and can be marked used with Use();
	/// this one carries no data.
	/// </summary>
	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public int pointerId;
		public InputButton button;
		public Vector2 position, pressPosition;
		public GameObject pointerPress, pointerDrag;
		public bool dragging, eligibleForClick;
		public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
		internal List<GameObject> hovered = new List<GameObject>();
		public Camera pressEventCamera { get { return pointerPressRaycast.module ? pointerPressRaycast.module.eventCamera : null; } }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
		public int depth;
		public int sortingOrder;
		public Vector2 screenPosition;
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnRectTransformDimensionsChange() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		internal static readonly List<BaseRaycaster> All = new List<BaseRaycaster>();
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
		public abstract Camera eventCamera { get; }
		/// <summary>Overlay canvases draw over camera ones; then the camera depth orders the modules.</summary>
		internal virtual (int, float) SortKey { get { return (0, 0); } }
		protected override void OnEnable() { All.Add(this); }
		protected override void OnDisable() { All.Remove(this); }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold = 10;
		public GameObject currentSelectedGameObject { get; private set; }
		PointerEventData pointer;

		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (current == this) current = null; }

		public void SetSelectedGameObject(GameObject selected)
		{
			if (currentSelectedGameObject == selected) return;
			currentSelectedGameObject = selected;
			// No OnDeselect goes to the object losing selection, since no deselect handler exists
			// here. Unity sends it before OnSelect reaches the new object.
			ExecuteEvents.Execute(selected, new BaseEventData(), ExecuteEvents.selectHandler);
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (BaseRaycaster module in BaseRaycaster.All.ToArray())
				if (module && module.IsActive()) module.Raycast(eventData, raycastResults);
			List<RaycastResult> sorted = raycastResults
				.OrderByDescending(r => r.module.SortKey.Item1).ThenByDescending(r => r.module.SortKey.Item2)
				.ThenByDescending(r => r.sortingOrder).ThenByDescending(r => r.depth).ToList();
			raycastResults.Clear();
			raycastResults.AddRange(sorted);
		}

		RaycastResult RaycastFirst(PointerEventData data)
		{
			var results = new List<RaycastResult>();
			RaycastAll(data, results);
			return results.FirstOrDefault();
		}

		/// <summary>The host's pointer: pressed at a screen point.</summary>
		public void PointerDown(Vector2 position)
		{
			// Unity has no such entry point: its input module polls the pointer each frame from
			// the EventSystem's Update and tracks several pointers. Here the host drives a single
			// pointer, and a new press replaces the stored one.
			var data = pointer = new PointerEventData { position = position, pressPosition = position, eligibleForClick = true };
			data.pointerCurrentRaycast = data.pointerPressRaycast = RaycastFirst(data);
			GameObject over = data.pointerCurrentRaycast.gameObject;
			HandleEnterExit(data, over);
			if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != currentSelectedGameObject) SetSelectedGameObject(null);
			GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
			data.pointerPress = pressed ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
			if (data.pointerDrag) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
		}

		/// <summary>The host's pointer moved while pressed: past the drag threshold it drags.</summary>
		public void PointerMove(Vector2 position)
		{
			PointerEventData data = pointer;
			if (data == null) return;
			data.position = position;
			data.pointerCurrentRaycast = RaycastFirst(data);
			HandleEnterExit(data, data.pointerCurrentRaycast.gameObject);
			if (!data.pointerDrag) return;
			if (!data.dragging && (position - data.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold) {
				ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
				data.dragging = true;
			}
			if (!data.dragging) return;
			if (data.pointerPress != data.pointerDrag) {
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
				data.eligibleForClick = false;
				data.pointerPress = null;
			}
			ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
		}

		/// <summary>The host's pointer released: up, a click where it went down, the drag's end, and the touch leaves.</summary>
		public void PointerUp(Vector2 position)
		{
			PointerEventData data = pointer;
			if (data == null) return;
			if (position != data.position) PointerMove(position);
			pointer = null;
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			GameObject over = RaycastFirst(data).gameObject;
			if (data.pointerPress && data.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over) && data.eligibleForClick)
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			// Unity first sends a drop event up the hierarchy under the pointer, then OnEndDrag.
			// There is no drop handler here, so only the drag end goes out.
			if (data.pointerDrag && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
			data.dragging = false;
			data.pointerPress = data.pointerDrag = null;
			HandleEnterExit(data, null);
		}

		static void HandleEnterExit(PointerEventData data, GameObject enter)
		{
			var chain = new List<GameObject>();
			for (Transform t = enter ? enter.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
			foreach (GameObject go in data.hovered.Except(chain).ToArray()) ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
			foreach (GameObject go in chain.Except(data.hovered).ToArray()) ExecuteEvents.Execute(go, data, ExecuteEvents.pointerEnterHandler);
			data.hovered = chain;
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
		public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
		public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
		public static readonly EventFunction<IInitializePotentialDragHandler> initializePotentialDrag = (h, d) => h.OnInitializePotentialDrag((PointerEventData)d);
		public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
		public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
		public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);
		public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);

		static IEnumerable<T> Handlers<T>(GameObject target)
		{
			if (!target || !target.activeInHierarchy) return Enumerable.Empty<T>();
			return target.m_Components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToArray();
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Any(); }

		/// <summary>Sends the event to every active handler on the target; an exception in one is logged.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			bool any = false;
			foreach (T h in Handlers<T>(target)) {
				any = true;
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return any;
		}

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root ? root.transform : null; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root ? root.transform : null; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
	}
}
