// Stand-in for the Unity engine (not Unity's code): UnityEvent. Listeners added while a scene is being
// built are the scene file's persistent listeners: Instantiate copies them, pointed at the copy, and
// RemoveAllListeners leaves them, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<Delegate> m_Persistent = new List<Delegate>();
		internal List<Delegate> m_Runtime = new List<Delegate>();

		protected void Add(Delegate call) { (Engine.Loading ? m_Persistent : m_Runtime).Add(call); }
		protected void Remove(Delegate call)
		{
			int i = m_Runtime.FindLastIndex(d => d.Equals(call));
			if (i >= 0) m_Runtime.RemoveAt(i);
		}
		public void RemoveAllListeners() { m_Runtime.Clear(); }

		protected void InvokeAll(params object[] args)
		{
			foreach (Delegate d in m_Persistent.Concat(m_Runtime).ToArray()) {
				if (d.Target is Object o && !o) continue;
				try { d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : args); }
				catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}

		internal UnityEventBase CloneWith(Dictionary<object, object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (Delegate d in m_Persistent)
				copy.m_Persistent.Add(d.Target != null && map.TryGetValue(d.Target, out object t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { InvokeAll(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		/// <summary>A persistent listener that takes no argument, as the Inspector allows.</summary>
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(arg0); }
	}
}
