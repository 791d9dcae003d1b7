// Stand-in for the Unity 4 engine, not the engine: only the members that src/ and example/ call,
// the frame loop and plain box physics. No rendering, no sound; colliders are unrotated boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Vector2 {
		public float x, y;
		public static Vector2 right => new Vector2 { x = 1 };
		public static Vector2 operator *(Vector2 a, float f) => new Vector2 { x = a.x * f, y = a.y * f };
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color {
		public float r, g, b;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
		public override string ToString() => $"({r:F1}, {g:F1}, {b:F1})";
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
	}

	/// <summary>
	/// A fixed 0.02 s step here; in Unity, deltaTime is the measured length of the last frame.
	/// </summary>
	public static class Time { public static float deltaTime = 0.02f; }

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public class HideInInspector : Attribute { }

	public enum KeyCode { Escape }

	public static class Input {
		public static Dictionary<string, float> axes = new();
		public static HashSet<string> held = new(), heldLastFrame = new();
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static bool GetButtonDown(string name) => held.Contains(name) && !heldLastFrame.Contains(name);
		public static bool GetButtonUp(string name) => heldLastFrame.Contains(name) && !held.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
	}

	public static class LayerMask {
		/// <summary>
		/// Fixed layers for two names and -1 for the rest, where Unity reads the project's layer
		/// settings.
		/// </summary>
		public static int NameToLayer(string name) => name == "Ground" ? 8 : name == "Default" ? 0 : -1;
	}

	public static class Application {
		public static string loadedLevelName;
		public static void LoadLevel(string name) {
			if (name != null && Engine.scenes.ContainsKey(name))
				Engine.pendingScene = name;
			else
				Debug.Log("Level '" + name + "' is not in the build");
		}
		public static void Quit() => Engine.running = false;
	}

	public class GameObject {
		public string name, tag = "Untagged";
		public int layer;
		public Transform transform;
		List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public bool CompareTag(string tag) => this.tag == tag;
		/// <summary>
		/// A method that no component has is skipped silently here, where Unity's SendMessage by
		/// default logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (var component in components.ToArray())
				component.Receive(methodName, value);
		}
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent(typeof(Rigidbody)) as Rigidbody;
		public Collider collider => GetComponent(typeof(Collider)) as Collider;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);

		internal void Receive(string methodName, object value) {
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, method.GetParameters().Length > 0 ? new[] { value } : null);
		}
	}

	public class MonoBehaviour : Component {
		public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localScale = new Vector3(1, 1, 1), localEulerAngles;
		Vector3 localPosition;
		public Vector3 position {
			// Only the parent's position is added; parent rotation and scale are ignored, unlike
			// Unity.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
	}

	public enum RigidbodyConstraints { FreezePositionX = 2 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
		/// <summary>
		/// Ignores mass and changes velocity at once, where Unity divides the force by mass and
		/// applies it in the physics step.
		/// </summary>
		public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
		/// <summary>
		/// Moves the object at once; Unity moves the body in the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) => transform.position = position;
		public void MoveRotation(Quaternion rotation) => transform.localEulerAngles = rotation.eulerAngles;
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision { public GameObject gameObject; }

	public class GUIText : Component { public Color color = new Color(1, 1, 1); }

	public class AudioSource : Component { public float pitch = 1; }

	public class Animator : Component {
		public Dictionary<string, bool> bools = new();
		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public static class Physics {
		static HashSet<(Collider a, Collider b)> touching = new();

		public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
			Colliders().Any(c => (layerMask >> c.gameObject.layer & 1) == 1 && Gap(position - c.transform.position, c.size * 0.5f) <= radius * radius);

		static float Gap(Vector3 d, Vector3 half) {
			float x = Math.Max(Math.Abs(d.x) - half.x, 0), y = Math.Max(Math.Abs(d.y) - half.y, 0), z = Math.Max(Math.Abs(d.z) - half.z, 0);
			return x * x + y * y + z * z;
		}

		static bool Touch(Collider a, Collider b) => Gap(a.transform.position - b.transform.position, (a.size + b.size) * 0.5f) == 0;

		static IEnumerable<T> All<T>() where T : Component => Engine.objects.Select(o => o.GetComponent(typeof(T)) as T).Where(c => c != null);

		static List<Collider> Colliders() => All<Collider>().Where(c => c.enabled).ToList();

		internal static void Step() {
			var colliders = Colliders();
			foreach (var body in All<Rigidbody>().Where(b => !b.isKinematic)) {
				body.velocity.y -= 9.81f * Time.deltaTime;
				var position = body.transform.position + body.velocity * Time.deltaTime;
				if (body.constraints == RigidbodyConstraints.FreezePositionX)
					position.x = body.transform.position.x;
				body.transform.position = position;
				var own = body.collider;
				if (colliders.Contains(own))
					foreach (var ground in colliders.Where(c => c != own && !c.isTrigger && c.transform.position.y < position.y && Touch(own, c))) {
						position.y = ground.transform.position.y + (ground.size.y + own.size.y) / 2;
						body.transform.position = position;
						body.velocity.y = Math.Max(body.velocity.y, 0);
					}
			}
			var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b))).Where(p => Touch(p.a, p.b)).ToHashSet();
			foreach (var pair in now.Except(touching)) {
				Enter(pair.a, pair.b);
				Enter(pair.b, pair.a);
			}
			touching = now;
		}

		static void Enter(Collider self, Collider other) {
			if (self.isTrigger || other.isTrigger)
				self.gameObject.SendMessage("OnTriggerEnter", other);
			else
				self.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other.gameObject });
		}
	}

	// The host's part: the build's scene list, the open scene's objects and the frame loop.
	public static class Engine {
		public static Dictionary<string, Action> scenes = new();
		public static List<GameObject> objects = new();
		public static List<(float time, MonoBehaviour script, string methodName)> invokes = new();
		public static string pendingScene;
		public static float time;
		public static bool running = true;

		public static void Frame() {
			// FixedUpdate runs once per frame here, where Unity runs it zero or more times per
			// frame to keep a fixed physics rate.
			foreach (var o in objects)
				o.SendMessage("FixedUpdate");
			Physics.Step();
			foreach (var o in objects)
				o.SendMessage("Update");
			time += Time.deltaTime;
			foreach (var call in invokes.Where(c => c.time <= time).ToList()) {
				invokes.Remove(call);
				call.script.Receive(call.methodName, null);
			}
			Input.heldLastFrame = new(Input.held);
			LoadPendingScene();
		}

		public static void LoadPendingScene() {
			if (pendingScene == null)
				return;
			objects.Clear();
			invokes.Clear();
			scenes[pendingScene]();
			Application.loadedLevelName = pendingScene;
			pendingScene = null;
			foreach (var o in objects)
				o.SendMessage("Start");
		}
	}
}
