// Stand-in for the Unity engine's modules that src/ uses: physics (sphere colliders, rigidbodies,
// triggers), input (a pointer and a gyroscope that the start feeds), the camera, the animator, audio,
// the UI and scene loading. Written from what src/ and play/ call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	// Centred on its object.
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public Vector3 velocity;

		public void AddForce(Vector3 force) { velocity += force / mass * Engine.FrameTime; }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Engine.Live().OfType<SphereCollider>()
				.Where(c => (layerMask >> c.gameObject.layer & 1) != 0 && (c.transform.position - position).magnitude <= radius + c.radius)
				.ToArray<Collider>();
		}
	}

	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	// The pointer (mouse button 0, a touch) in pixels of the 1280x720 screen, (0, 0) at the bottom left.
	public static class Input
	{
		static bool _held, _pressed;

		public static Vector3 mousePosition { get; private set; }
		public static readonly Gyroscope gyro = new Gyroscope();

		public static bool GetMouseButtonDown(int button) { return button == 0 && _pressed; }
		public static bool GetMouseButton(int button) { return button == 0 && _held; }

		// Stand-in: fed by the start.
		public static void Press(float x, float y) { Move(x, y); _held = _pressed = true; }
		public static void Move(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		public static void Release() { _held = false; }
		internal static void EndFrame() { _pressed = false; }
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope = false;	// this machine has none
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.Live().OfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

		// For a pixel of a 1280x720 screen with a 60 degree field of view.
		public Ray ScreenPointToRay(Vector3 pixel)
		{
			var tan = MathF.Tan(MathF.PI / 6);
			var direction = new Vector3((pixel.x / 640 - 1) * tan * 1280 / 720, (pixel.y / 360 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct Plane
	{
		Vector3 _normal;
		float _distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) { _normal = inNormal.normalized; _distance = -Vector3.Dot(_normal, inPoint); }

		public bool Raycast(Ray ray, out float enter)
		{
			var along = Vector3.Dot(ray.direction, _normal);
			enter = Mathf.Abs(along) < 1e-6f ? 0 : -(Vector3.Dot(ray.origin, _normal) + _distance) / along;
			return enter > 0;
		}
	}

	public class Animator : Behaviour
	{
		public int LastTrigger;	// stand-in: the last trigger set

		public static int StringToHash(string name) { return name.Aggregate(17, (hash, c) => hash * 31 + c); }
		public void SetTrigger(int id) { LastTrigger = id; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public readonly List<AudioClip> Played = new List<AudioClip>();	// stand-in: what the speaker played

		public void PlayOneShot(AudioClip clip) { Played.Add(clip); }
	}

	public class Canvas : Behaviour
	{
	}

	public class Sprite : Object
	{
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		// Stand-in: the start registers each scene's builder under its name.
		public static void Register(string name, Action build) { Scenes[name] = build; }

		// Loads at the end of the frame.
		public static void LoadScene(string name) { Engine.PendingScene = name; }
	}
}
