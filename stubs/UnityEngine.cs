// Stand-in for the Unity engine (UnityEngine), which no registry serves: objects, components,
// transforms and the frame loop that runs the game's scripts as the engine does. Written from what
// src/ and play/ call; the start (play/) builds the scenes and feeds the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool _destroyed;

		public static implicit operator bool(Object o) { return o != null && !o._destroyed; }

		// Copies the object with its children and components; fields that point inside the original point at the copy's.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here; passing a component throws
			// InvalidCastException, unlike Unity, which copies the component's object and returns
			// the new component.
			var copy = ((GameObject)original).Copy(map);
			copy.name += "(Clone)";
			copy.cloned = true;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
				for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue(component) is Object target && map.TryGetValue(target, out var inCopy))
							field.SetValue(component, inCopy);
			Engine.Wake(copy.LiveComponents());
			return copy;
		}

		/// <summary>
		/// Destroying a component throws here, since the cast expects a GameObject, unlike Unity,
		/// which removes just that component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) { Engine.Doom((GameObject)obj, Time.time + t); }

		public static void DontDestroyOnLoad(Object target) { ((GameObject)target)._keep = true; }

		public static Object FindObjectOfType(Type type) { return Engine.Live().FirstOrDefault(type.IsInstanceOfType); }

		internal Component CloneComponent()
		{
			var copy = (Component)MemberwiseClone();
			copy._awoken = copy._started = false;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		public bool prefab;	// stand-in: a scene's object kept only to be copied; it gets no messages and no physics
		public bool cloned;	// stand-in: made by Instantiate
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true, _keep;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			_components.Add(transform);
			Engine.Objects.Add(this);
		}

		internal bool Live => !_destroyed && _active && !prefab && (transform._parent == null || transform._parent.gameObject.Live);

		internal IEnumerable<GameObject> Tree() { return new[] { this }.Concat(transform._children.SelectMany(c => c.gameObject.Tree())); }

		internal IEnumerable<Component> LiveComponents() { return Tree().Where(g => g.Live).SelectMany(g => g._components); }

		internal GameObject Copy(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { tag = tag, layer = layer, _active = _active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform._localPosition = transform._localPosition;
			copy.transform._localRotation = transform._localRotation;
			foreach (var component in _components.Skip(1))
			{
				var clone = component.CloneComponent();
				clone.gameObject = copy;
				copy._components.Add(clone);
				map[component] = clone;
			}
			foreach (var child in transform._children)
				child.gameObject.Copy(map).transform.SetParent(copy.transform, false);
			return copy;
		}

		public bool activeSelf => _active;

		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) { _active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake is not sent here until the next frame or scene load wakes the component,
			// unlike Unity, which sends it from inside AddComponent on an active object.
			var component = new T { gameObject = this };
			_components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }

		public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(g => g.Live && g.name == name); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool _awoken, _started;

		public Transform transform => gameObject.transform;
		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.LiveComponents().OfType<T>().FirstOrDefault(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _parent.rotation * _localPosition; }
			set { _localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { value = Quaternion.Normalize(value); _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Transform GetChild(int index) { return _children[index]; }

		public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			var (oldPosition, oldRotation) = (position, rotation);
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
			if (worldPositionStays) (position, rotation) = (oldPosition, oldRotation);
		}

		public void LookAt(Vector3 worldPosition)
		{
			if ((worldPosition - position).magnitude > 0) rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// This is always 0.02 s times timeScale here, whereas Unity's value varies with the real
		/// length of each frame.
		/// </summary>
		public static float deltaTime => Engine.FrameTime * timeScale;
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class PlayerPrefs
	{
		public static void DeleteAll() { }	// nothing is stored here
	}

	// Stand-in: the engine's frame loop, run by the start one fixed frame at a time.
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static string SceneName { get; private set; }
		internal static string PendingScene;
		static readonly List<(GameObject target, float due)> _doomed = new List<(GameObject, float)>();
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		// Forgets every object and resets time, input and chance, then loads the scene.
		public static void Start(string scene)
		{
			Forget(Objects.ToList());
			_doomed.Clear();
			_touching.Clear();
			Time.timeScale = 1;
			Time.time = 0;
			Input.Release();
			Input.EndFrame();
			Random.InitState(0);
			PendingScene = scene;
			LoadPendingScene();
		}

		public static void Frame()
		{
			StartAll();
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				foreach (var body in Live().OfType<Rigidbody>())
				{
					// No gravity is applied here, unlike Unity, whose rigidbodies fall by default.
					body.velocity = body.velocity * Mathf.Clamp01(1 - body.drag * Time.deltaTime);
					body.transform.position += body.velocity * Time.deltaTime;
				}
				Triggers();
			}
			Broadcast("Update");
			Time.time += Time.deltaTime;
			foreach (var doomed in _doomed.Where(d => d.due <= Time.time).ToList())
			{
				_doomed.Remove(doomed);
				Kill(doomed.target);
			}
			Input.EndFrame();
			LoadPendingScene();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
		}

		public static List<Component> Live() { return Objects.Where(g => g.Live).SelectMany(g => g._components).ToList(); }

		internal static void Wake(IEnumerable<Component> components)
		{
			foreach (var component in components.Where(c => !c._awoken).ToList())
			{
				component._awoken = true;
				Send(component, "Awake");
			}
		}

		// Awake for what has not woken yet, and Start before a component's first Update.
		static void StartAll()
		{
			Wake(Live());
			foreach (var component in Live().Where(c => c is Behaviour b && b.enabled && !c._started))
			{
				component._started = true;
				Send(component, "Start");
			}
		}

		internal static void Doom(GameObject target, float due) { _doomed.Add((target, due)); }

		static void Broadcast(string message)
		{
			foreach (var component in Live())
				if (component is Behaviour b && b.enabled && !component._destroyed) Send(component, message);
		}

		static void Send(Component component, string message, params object[] args)
		{
			var key = (component.GetType(), message);
			if (!_methods.TryGetValue(key, out var method))
				_methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void Triggers()
		{
			var colliders = Live().OfType<SphereCollider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					// A pair is reported here without any Rigidbody, unlike Unity, which reports
					// triggers only when one of the two colliders has one.
					if ((a.isTrigger || b.isTrigger) && (a.transform.position - b.transform.position).magnitude <= a.radius + b.radius)
						now.Add((a, b));
				}
			foreach (var (a, b) in now.Except(_touching)) Touch(a, b, "OnTriggerEnter");
			foreach (var (a, b) in _touching.Except(now).Where(p => p.Item1.gameObject.Live && p.Item2.gameObject.Live)) Touch(a, b, "OnTriggerExit");
			_touching = now;
		}

		static void Touch(Collider a, Collider b, string message)
		{
			foreach (var component in a.gameObject._components.ToList()) Send(component, message, b);
			foreach (var component in b.gameObject._components.ToList()) Send(component, message, a);
		}

		static void Kill(GameObject target)
		{
			if (target._destroyed) return;
			var objects = target.Tree().ToList();
			foreach (var component in objects.SelectMany(o => o._components).ToList()) Send(component, "OnDestroy");
			Forget(objects);
			target.transform.SetParent(null, false);
		}

		// Marks the objects and their components destroyed and drops them from the world.
		static void Forget(List<GameObject> objects)
		{
			foreach (var forgotten in objects.SelectMany(o => o._components.Append<Object>(o))) forgotten._destroyed = true;
			Objects.RemoveAll(objects.Contains);
		}

		static void LoadPendingScene()
		{
			if (PendingScene == null) return;
			foreach (var root in Objects.Where(g => g.transform._parent == null && !g._keep).ToList()) Kill(root);
			SceneManagement.SceneManager.Scenes[PendingScene]();
			SceneName = PendingScene;
			PendingScene = null;
			StartAll();
		}
	}
}
