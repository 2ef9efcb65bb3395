// Stand-in for UnityEngine.Events and UnityEngine.EventSystems: events with run-time listeners
// and persistent calls (an inspector's wiring: target object + public method name), and the
// pointer handler interfaces that a tap runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		private List<KeyValuePair<Object, string>> _persistentCalls = new List<KeyValuePair<Object, string>>();

		/// <summary>Host side: wires a public method of the target, as the inspector does.</summary>
		public void AddPersistentCall(Object target, string methodName)
		{
			_persistentCalls.Add(new KeyValuePair<Object, string>(target, methodName));
		}

		protected void InvokePersistent(object[] args)
		{
			foreach (KeyValuePair<Object, string> call in _persistentCalls.ToList())
			{
				if (call.Key == null)
				{
					continue;
				}

				// A persistent call is matched by method name and parameter count alone and handed
				// the event's leading arguments, unlike Unity, which binds it to a saved method
				// signature.
				MethodInfo method = call.Key.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
					.First(m => m.Name == call.Value && m.GetParameters().Length <= args.Length);
				try
				{
					method.Invoke(call.Key, args.Take(method.GetParameters().Length).ToArray());
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				}
			}
		}

		internal UnityEventBase CloneFor(Func<Object, Object> remap)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			copy._persistentCalls = _persistentCalls
				.Select(c => new KeyValuePair<Object, string>(remap(c.Key), c.Value)).ToList();
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (UnityAction listener in _listeners.ToList())
			{
				listener();
			}
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			_listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> listener in _listeners.ToList())
			{
				listener(arg0);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Carries no position, button or other pointer data, unlike Unity's.
	/// </summary>
	public class PointerEventData
	{
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
