// Stand-in for the Unity player loop: scene loading, Awake/Start/Update/OnDestroy, coroutines,
// Instantiate's copy, deferred Destroy, taps and the back key. The public members are the host's
// side, used by example/ and the tests; the game itself never calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppodealAds.Unity.Api;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		private class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Enumerator;
			public int Frame;
			public float Until;
		}

		private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		private static readonly List<GameObject> Objects = new List<GameObject>();
		private static readonly List<Object> DestroyQueue = new List<Object>();
		private static readonly List<Routine> Routines = new List<Routine>();
		private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
		private static bool _building;
		private static string _pendingScene;
		private static int _frame;

		internal static bool BackPressed;

		public static string ActiveScene { get; private set; }

		public static bool QuitRequested { get; internal set; }

		public static void RegisterScene(string name, Action build)
		{
			Builders[name] = build;
		}

		/// <summary>Loads a scene at once, as the player does at start.</summary>
		public static void LoadScene(string name)
		{
			ProcessDestroys();
			foreach (GameObject root in Roots().Where(o => !o._kept).ToList())
			{
				DestroyNow(root);
			}

			_building = true;
			try
			{
				Builders[name]();
			}
			finally
			{
				_building = false;
			}

			ActiveScene = name;
			foreach (GameObject gameObject in LiveObjects().ToList())
			{
				AwakeActive(gameObject);
			}

			SceneManager.RaiseActiveSceneChanged();
		}

		internal static void RequestLoad(string name)
		{
			_pendingScene = name;
		}

		public static void RunFrame(float deltaTime)
		{
			_frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b._awoken && !b._started).ToList())
			{
				if (Runs(behaviour))
				{
					behaviour._started = true;
					Call(behaviour, "Start");
				}
			}

			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b._started).ToList())
			{
				if (Runs(behaviour))
				{
					Call(behaviour, "Update");
				}
			}

			foreach (Routine routine in Routines.ToList())
			{
				if (routine.Owner == null || !routine.Owner.gameObject.activeInHierarchy)
				{
					Routines.Remove(routine);
				}
				else if (routine.Frame < _frame && routine.Until <= Time.time + 1e-4f)
				{
					Step(routine);
				}
			}

			BackPressed = false;
			ProcessDestroys();
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				_pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void RunFor(float seconds, float step = 1f / 30f)
		{
			for (float passed = 0f; passed < seconds - 1e-4f; passed += step)
			{
				RunFrame(step);
			}
		}

		/// <summary>A finger on the object: pointer down, up and click handlers, then Button.onClick.</summary>
		public static void Tap(GameObject target)
		{
			if (target == null || !target.activeInHierarchy)
			{
				return;
			}

			// Handlers are looked up on the target alone and no raycast is made, unlike Unity's
			// event system, which hits the topmost object under the finger and passes each event
			// up to the nearest parent that handles it.
			PointerEventData eventData = new PointerEventData();
			foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
			{
				Guard(() => handler.OnPointerDown(eventData));
			}

			foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
			{
				Guard(() => handler.OnPointerUp(eventData));
			}

			foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
			{
				Guard(() => handler.OnPointerClick(eventData));
			}

			Button button = target.GetComponent<Button>();
			if (button != null && button.interactable)
			{
				Guard(() => button.onClick.Invoke());
			}
		}

		/// <summary>The back key: Input.GetKeyUp(KeyCode.Escape) is true during the next frame.</summary>
		public static void PressBack()
		{
			BackPressed = true;
		}

		/// <summary>Destroys everything and starts over with prefs kept under the given folder.</summary>
		public static void Reset(string persistentDataPath = null)
		{
			foreach (GameObject root in Roots().ToList())
			{
				DestroyNow(root);
			}

			Objects.Clear();
			DestroyQueue.Clear();
			Routines.Clear();
			_pendingScene = null;
			_building = false;
			BackPressed = false;
			QuitRequested = false;
			ActiveScene = null;
			Time.time = 0f;
			Time.deltaTime = 0f;
			SceneManager.ClearHandlers();
			Appodeal.Clear();
			Application.SetPersistentDataPath(persistentDataPath);
			PlayerPrefs.Reload();
		}

		public static IEnumerable<GameObject> Roots()
		{
			return LiveObjects().Where(o => o.transform.parent == null);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return Objects.Where(o => !o._destroyed).ToList();
		}

		internal static void Register(GameObject gameObject)
		{
			Objects.Add(gameObject);
		}

		private static IEnumerable<MonoBehaviour> Behaviours()
		{
			return LiveObjects().SelectMany(o => o._components).OfType<MonoBehaviour>();
		}

		private static bool Runs(MonoBehaviour behaviour)
		{
			return !behaviour._destroyed && !behaviour.gameObject._pendingDestroy
				&& behaviour.gameObject.activeInHierarchy;
		}

		/// <summary>Runs Awake for the not yet awoken behaviours of an active object and its children.</summary>
		internal static void AwakeActive(GameObject gameObject)
		{
			if (_building || !gameObject.activeInHierarchy)
			{
				return;
			}

			foreach (MonoBehaviour behaviour in gameObject._components.OfType<MonoBehaviour>().ToList())
			{
				if (!behaviour._awoken && !behaviour._destroyed)
				{
					behaviour._awoken = true;
					Call(behaviour, "Awake");
				}
			}

			foreach (Transform child in gameObject.transform._children.ToList())
			{
				AwakeActive(child.gameObject);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
		{
			Step(new Routine { Owner = owner, Enumerator = enumerator });
		}

		private static void Step(Routine routine)
		{
			Routines.Remove(routine);
			bool more = false;
			Guard(() => more = routine.Enumerator.MoveNext());
			if (more)
			{
				// Any yielded value other than WaitForSeconds, a nested IEnumerator included,
				// waits exactly one frame, unlike Unity, which runs a yielded IEnumerator to its
				// end before resuming.
				WaitForSeconds wait = routine.Enumerator.Current as WaitForSeconds;
				routine.Frame = _frame;
				routine.Until = wait == null ? 0f : Time.time + wait.Seconds;
				Routines.Add(routine);
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}

			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				gameObject._pendingDestroy = true;
			}

			DestroyQueue.Add(obj);
		}

		private static void ProcessDestroys()
		{
			while (DestroyQueue.Count > 0)
			{
				Object obj = DestroyQueue[0];
				DestroyQueue.RemoveAt(0);
				if (obj == null)
				{
					continue;
				}

				if (obj is GameObject)
				{
					DestroyNow((GameObject)obj);
				}
				else if (obj is Component)
				{
					DestroyComponent((Component)obj);
				}
				else
				{
					obj._destroyed = true;
				}
			}
		}

		private static void DestroyNow(GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform._children.ToList())
			{
				DestroyNow(child.gameObject);
			}

			foreach (Component component in gameObject._components.ToList())
			{
				DestroyComponent(component);
			}

			gameObject._destroyed = true;
			gameObject.transform._parent?._children.Remove(gameObject.transform);
			Objects.Remove(gameObject);
		}

		private static void DestroyComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && behaviour._awoken && !behaviour._destroyed)
			{
				Call(behaviour, "OnDestroy");
			}

			component._destroyed = true;
		}

		/// <summary>Calls a lifecycle method by name, the most derived first, private ones included.</summary>
		private static void Call(MonoBehaviour behaviour, string method)
		{
			string key = behaviour.GetType().FullName + "." + method;
			MethodInfo info;
			if (!Methods.TryGetValue(key, out info))
			{
				for (Type type = behaviour.GetType(); info == null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
						| BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}

				Methods[key] = info;
			}

			if (info != null)
			{
				Guard(() => info.Invoke(behaviour, null));
			}
		}

		private static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		/// <summary>Instantiate's copy: new components with their public and [SerializeField] fields
		/// copied, references into the copy pointed at the copy, events with their persistent calls.</summary>
		internal static Dictionary<Object, Object> Clone(GameObject source, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool building = _building;
			_building = true;
			GameObject copy = CloneShell(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
			{
				CopyFields(pair.Key, pair.Value, map);
			}

			copy.name = source.name + "(Clone)";
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			else
			{
				copy.transform.position = source.transform.position;
			}

			_building = building;
			AwakeActive(copy);
			return map;
		}

		private static GameObject CloneShell(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy._activeSelf = source._activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source._components.Where(c => !(c is Transform)))
			{
				Component added = (Component)Activator.CreateInstance(component.GetType(), true);
				added._gameObject = copy;
				copy._components.Add(added);
				map[component] = added;
			}

			foreach (Transform child in source.transform._children)
			{
				GameObject childCopy = CloneShell(child.gameObject, map);
				childCopy.transform._parent = copy.transform;
				copy.transform._children.Add(childCopy.transform);
			}

			return copy;
		}

		private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			Transform sourceTransform = source as Transform;
			if (sourceTransform != null)
			{
				((Transform)target)._localPosition = sourceTransform._localPosition;
				((Transform)target)._localScale = sourceTransform._localScale;
			}

			for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
					| BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}

					// A list, array or other plain value is assigned by reference, so the copy
					// shares it with the original, unlike Unity, which gives the copy its own
					// serialized data.
					object value = field.GetValue(source);
					Object unityObject = value as Object;
					UnityEventBase unityEvent = value as UnityEventBase;
					if (!ReferenceEquals(unityObject, null) && map.ContainsKey(unityObject))
					{
						value = map[unityObject];
					}
					else if (unityEvent != null)
					{
						value = unityEvent.CloneFor(o => !ReferenceEquals(o, null) && map.ContainsKey(o) ? map[o] : o);
					}

					field.SetValue(target, value);
				}
			}
		}
	}
}
