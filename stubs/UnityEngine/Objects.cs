// Stand-in for the engine (Unity): objects, hierarchy, components and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }
		// False when null or destroyed, as the engine's objects compare.
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj) => Engine.Destroy(obj);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, inScene;
		public Transform transform { get; }
		public string tag = "Untagged";
		public int layer;
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Created(this);
		}
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => Engine.SetActive(this, value);
		public bool CompareTag(string t) => tag == t;
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault(c => !(c as Object).destroyed);
		public T[] GetComponents<T>() where T : class => components.OfType<T>().Where(c => !(c as Object).destroyed).ToArray();
		public T AddComponent<T>() where T : Component, new() => (T)Engine.Add(this, new T());
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.tag == t;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = _parent != null ? _parent.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		/// <summary>
		/// Scales by lossyScale and then rotates. This agrees with Unity only while no rotated
		/// object sits under a non-uniformly scaled parent: Unity's matrix keeps the skew such a
		/// chain makes, and this loses it.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 l = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
				localPosition = new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
			}
		}
		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public void Rotate(float x, float y, float z) => localRotation = (localRotation * Quaternion.Euler(x, y, z)).Normalized();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so switching it calls no OnEnable or OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName));
	}

	public sealed class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error, where Unity sends the message to its console and log file.
		/// </summary>
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time => (float)Engine.now;
		public static float timeScale = 1;
	}

	public enum KeyCode { Space, E, F, Q, LeftControl }

	public static class Input
	{
		// Set by the host: the keys that went down this frame and the device tilt.
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; set; }
		public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
		// No keyboard axes on a phone.
		public static float GetAxis(string axisName) => 0;
	}

	public static class PlayerPrefs
	{
		// The file that keeps the values between runs; the host or a test may point it elsewhere.
		public static string FilePath = "prefs.txt";
		static string loadedFrom;
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		static Dictionary<string, string> Values()
		{
			if (loadedFrom != FilePath)
			{
				loadedFrom = FilePath;
				values.Clear();
				if (System.IO.File.Exists(FilePath))
					foreach (string line in System.IO.File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
			}
			return values;
		}
		static void Set(string key, string value)
		{
			// Every set rewrites the whole file at once, where Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting; this stub has no Save.
			Values()[key] = value;
			System.IO.File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		public static bool HasKey(string key) => Values().ContainsKey(key);
		public static int GetInt(string key) => Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static string GetString(string key) => Values().TryGetValue(key, out string v) ? v : "";
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static void SetString(string key, string value) => Set(key, value);
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.LoadPrefab(path);
	}

	public static class RenderSettings
	{
		public static Color ambientLight, fogColor;
		public static Material skybox;
	}

	public class Texture : Object { }

	public sealed class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Material(string name) { this.name = name; }
		internal Material Copy() => new Material(name) { mainTexture = mainTexture, mainTextureOffset = mainTextureOffset };
	}

	public class Renderer : Component
	{
		readonly Material[] sharedMaterials = { new Material("Default") };
		Material[] own;
		// Each renderer gets its own copies of its materials on first use, as the engine gives.
		public Material[] materials => own ??= sharedMaterials.Select(m => m.Copy()).ToArray();
		public Material material => materials[0];
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = new Color(1, 1, 1);
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public sealed class AudioClip : Object
	{
		public float length { get; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, dopplerLevel = 1, minDistance = 1, maxDistance = 500;
		double startedAt = -1;
		// Plays for the clip's length, or until stopped when looping.
		public bool isPlaying => startedAt >= 0 && clip != null && (loop || Engine.clock - startedAt < clip.length);
		public void Play() => startedAt = Engine.clock;
		public void Stop() => startedAt = -1;
		/// <summary>
		/// Drops the play position just as Stop does, where Unity's Pause keeps it for UnPause,
		/// which this stub lacks.
		/// </summary>
		public void Pause() => startedAt = -1;
	}

	public class Animator : Behaviour
	{
		// The triggers set since the last Rebind, in order.
		public readonly List<string> Triggers = new List<string>();
		public void SetTrigger(string name) => Triggers.Add(name);
		public void Rebind() => Triggers.Clear();
	}
}
