// Stand-in for the Unity engine (not Unity's code): objects, game objects and components with
// Unity's destroyed-object semantics, Instantiate as a deep copy of a hierarchy, and messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return o is null || o.m_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		[Obsolete("use Destroy")] public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
		/// <summary>
		/// This marks the root of the object's hierarchy, so a child or a component on a child
		/// keeps its whole hierarchy alive; Unity only honours DontDestroyOnLoad for root objects
		/// and components on them, and logs a warning for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject go = original as GameObject ?? (original as Component).gameObject;
			return (T)Cloner.CloneHierarchy(go, original as Component, parent);
		}
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Cloner.CloneHierarchy(go, null, null);
			if (original is Component c) return Cloner.CloneHierarchy(c.gameObject, c, null);
			Object copy = Cloner.CloneAsset(original);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject root in Engine.Roots.ToArray()) {
				if (!root.activeInHierarchy) continue;
				if (type == typeof(GameObject)) list.AddRange(root.transform.Walk(false).Select(t => t.gameObject));
				else list.AddRange(root.GetComponentsInChildren(type, false));
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_ActiveState;
		internal bool m_DontDestroy;
		internal bool m_Dying;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type tt = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			m_Transform = (Transform)Activator.CreateInstance(tt);
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Roots.Add(this);
			Engine.RefreshActivation(this);
			foreach (Type t in components)
				if (t != tt) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_Destroyed && !m_Dying && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Any string is taken as a tag here; Unity throws when the setter gets a tag that is not
		/// defined in the project's tag list, and CompareTag logs an error for one.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string t) { return m_Tag == t; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshActivation(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			return AddComponentRaw(type);
		}
		internal Component AddComponentRaw(Type type)
		{
			var c = (Component)Cloner.InitSerialized(Activator.CreateInstance(type));
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return new Component[0];
			return m_Transform.Walk(includeInactive).SelectMany(t => t.gameObject.m_Components).Where(type.IsInstanceOfType).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent) {
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return FindObjectsOfType<GameObject>().Where(g => g.CompareTag(tag)).ToArray();
		}

		/// <summary>
		/// The message goes to this object's MonoBehaviours whether or not the object is active;
		/// Unity sends no messages to inactive objects.
		/// </summary>
		public void SendMessage(string methodName) { Messages.Send(new[] { this }, methodName, true); }
		public void SendMessageUpwards(string methodName)
		{
			var gos = new List<GameObject>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent) gos.Add(t.gameObject);
			Messages.Send(gos, methodName, true);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_Awoken && gameObject.m_ActiveState) Messages.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
		public void Invoke(string methodName, float time) { Engine.Invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, time = Time.time + time }); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		/// <summary>
		/// Only the serialized fields are filled in; unlike Unity's CreateInstance, no Awake or
		/// OnEnable is called on the new instance.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Cloner.InitSerialized(Activator.CreateInstance(type)); }
	}

	/// <summary>Calls message methods (Awake, Update, SendMessage targets ...) by name, private ones included.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo mi)) return mi;
			for (Type t = type; mi == null && t != null && t != typeof(Object); t = t.BaseType)
				mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return cache[(type, name)] = mi;
		}

		internal static bool Call(Component c, string name)
		{
			MethodInfo mi = Find(c.GetType(), name);
			if (mi == null) return false;
			try { mi.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static void Send(IEnumerable<GameObject> gos, string name, bool requireReceiver)
		{
			bool received = false;
			foreach (GameObject go in gos)
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour && c) received |= Call(c, name);
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}

	/// <summary>Instantiate: copies a hierarchy with its components' serialized fields, pointing references inside the copy at the copy.</summary>
	internal static class Cloner
	{
		internal static Object CloneHierarchy(GameObject original, Component wanted, Transform parent)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool was = Engine.Loading;
			Engine.Loading = true;
			GameObject copy = CopyObjects(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
			copy.transform.SetParent(parent, false);
			Engine.Loading = was;
			Engine.RefreshActivation(copy);
			return wanted == null ? copy : (Object)map[wanted];
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType());
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			if (parent != null) go.transform.SetParent(parent, false);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components)
				if (c != src.transform) map[c] = go.AddComponentRaw(c.GetType());
			foreach (Transform child in src.transform.m_Children) CopyObjects(child.gameObject, go.transform, map);
			return go;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
						yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType())) {
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
			}
		}

		/// <summary>As Unity's serializer does, fills null serialized fields: events, lists and serializable classes get an instance, arrays an empty one, strings "".</summary>
		internal static object InitSerialized(object o)
		{
			foreach (FieldInfo f in SerializedFields(o.GetType())) {
				Type t = f.FieldType;
				if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType || t.IsInterface || t.IsAbstract) continue;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsDefined(typeof(SerializableAttribute), false) || typeof(IList).IsAssignableFrom(t)) f.SetValue(o, InitSerialized(Activator.CreateInstance(t, true)));
			}
			return o;
		}

		internal static object CopyValue(object v, Type type, Dictionary<object, object> map)
		{
			if (v == null || type.IsPrimitive || type.IsEnum || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Events.UnityEventBase ev) return ev.CloneWith(map);
			if (v is Array arr) {
				Type et = type.GetElementType() ?? typeof(object);
				Array copy = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), et, map), i);
				return copy;
			}
			if (v is IList list && type.IsGenericType) {
				Type et = type.GetGenericArguments()[0];
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object e in list) copy.Add(CopyValue(e, et, map));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) || type.IsValueType) {
				object copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
				foreach (FieldInfo f in SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, map));
				return copy;
			}
			return null;
		}

		/// <summary>
		/// A copy that is not a hierarchy is memberwise, so its lists, arrays and other reference
		/// fields are shared with the original unless the type implements ICloneableAsset; Unity
		/// copies an asset's serialized fields, so the copy gets lists of its own.
		/// </summary>
		internal static Object CloneAsset(Object original)
		{
			MethodInfo mwc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			var copy = (Object)mwc.Invoke(original, null);
			if (copy is ICloneableAsset ca) ca.OnCloned();
			return copy;
		}
	}

	/// <summary>An asset whose state must not be shared with its Instantiate copy.</summary>
	internal interface ICloneableAsset { void OnCloned(); }
}
