// Stand-in for UnityEngine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform, RectTransform): only the members the game calls, behaving as shared/DESIGN.md says.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		public string name { get; set; } = string.Empty;

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj._destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Plain reference equality, so a destroyed object does not equal null here, unlike Unity's
		/// Equals, which treats it as null just as == does.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			EngineHost.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject gameObject = obj as GameObject ?? (obj as Component)?.gameObject;
			if (gameObject != null)
			{
				gameObject._kept = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = EngineHost.Clone(source, parent);
			return (T)map[original];
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return EngineHost.LiveObjects().Where(o => o.activeInHierarchy)
				.SelectMany(o => o._components).OfType<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _kept;
		internal bool _pendingDestroy;
		private readonly RectTransform _transform;

		public GameObject(string name)
		{
			this.name = name;
			EngineHost.Register(this);
			// Every object gets a RectTransform, unlike Unity, where a new GameObject gets a plain
			// Transform.
			_transform = new RectTransform();
			_transform._gameObject = this;
			_components.Add(_transform);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return _activeSelf && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			_activeSelf = value;
			EngineHost.AwakeActive(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in require.Types)
				{
					if (GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}

			Component component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = this;
			_components.Add(component);
			EngineHost.AwakeActive(this);
			return component;
		}

		public Component GetComponent(Type type)
		{
			return _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return _components.Where(c => !c._destroyed).OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return _components.Where(c => !c._destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		/// <summary>
		/// Components on inactive objects are collected too, unlike Unity's overload without
		/// includeInactive, which skips them.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in _transform._children.ToList())
			{
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}

			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				T component = t.gameObject.GetComponent<T>();
				if (component != null)
				{
					return component;
				}
			}

			return default(T);
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>();
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject.GetComponentInParent<T>();
		}
	}

	/// <summary>
	/// Has no enabled flag, so a behaviour runs whenever its object is active, unlike Unity, where
	/// a disabled behaviour gets no Start or Update.
	/// </summary>
	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;

		public void StartCoroutine(IEnumerator routine)
		{
			EngineHost.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Vector3 _localScale = Vector3.one;

		public Vector3 position
		{
			// Parent scale is ignored: the world position is the local positions up the chain
			// added together, unlike Unity, which also applies each parent's scale.
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Transform parent
		{
			get { return _parent; }
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}

			_parent = parent;
			if (parent != null)
			{
				parent._children.Add(this);
			}

			if (worldPositionStays)
			{
				position = world;
			}

			EngineHost.AwakeActive(gameObject);
		}

		public void SetAsLastSibling()
		{
			if (_parent != null)
			{
				_parent._children.Remove(this);
				_parent._children.Add(this);
			}
		}
	}

	public sealed class RectTransform : Transform
	{
		[SerializeField] private Vector2 _sizeDelta = new Vector2(100f, 100f);

		public Vector2 sizeDelta
		{
			set { _sizeDelta = value; }
		}

		public Rect rect
		{
			get { return new Rect(-_sizeDelta.x / 2f, -_sizeDelta.y / 2f, _sizeDelta.x, _sizeDelta.y); }
		}
	}
}
