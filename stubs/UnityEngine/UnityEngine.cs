// A plain stand-in for the Unity engine's namespace UnityEngine, written from the scripts' calls: it
// lets src/ build and run outside the engine. No rendering, no sound output, no animation clips: what a
// screen or a speaker would show is printed as a line with the time. Engine is the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
	internal static List<GameObject> objects = new List<GameObject>();
	static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
	static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
	internal static int frame;
	/// <summary>The level that Application.LoadLevel asked for; the host clears it when it loads it.</summary>
	public static string requestedLevel;

	/// <summary>Ends the scene: no objects, no coroutines, no keys, and the time starts at 0 again.</summary>
	public static void Clear()
	{
		objects.Clear(); routines.Clear(); touching.Clear(); started.Clear(); pressed.Clear(); down.Clear();
		frame = 0; requestedLevel = null;
	}

	/// <summary>Space or another key is down in the next frame.</summary>
	public static void Press(KeyCode key) { pressed.Add(key); }

	public static void Print(string text) { Console.WriteLine(Time.time.ToString("0.00").PadLeft(7) + "  " + text); }

	public static void Frame()
	{
		down = pressed; pressed = new HashSet<KeyCode>();
		// Only Start, FixedUpdate, Update, LateUpdate, OnTriggerEnter and OnTriggerExit are sent.
		// Unity also sends Awake, OnEnable and OnTriggerStay, and none of these run here.
		foreach (var b in Live().Where(b => started.Add(b))) Send(b, "Start");
		// FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed timestep,
		// which can be zero or several times a frame.
		foreach (var b in Live()) Send(b, "FixedUpdate");
		var colliders = Colliders().ToList();
		for (int i = 0; i < colliders.Count; i++)
			for (int j = i + 1; j < colliders.Count; j++)
			{
				Collider a = colliders[i], c = colliders[j];
				// Any pair that includes a trigger gets messages here; Unity also needs a
				// Rigidbody on one of the two objects.
				if (!a.isTrigger && !c.isTrigger) continue;
				bool now = a.Overlaps(c);
				if (now == touching.Contains((a, c))) continue;
				if (now) touching.Add((a, c)); else touching.Remove((a, c));
				string message = now ? "OnTriggerEnter" : "OnTriggerExit";
				foreach (var b in Live(a.gameObject)) Send(b, message, c);
				foreach (var b in Live(c.gameObject)) Send(b, message, a);
			}
		touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
		foreach (var b in Live()) Send(b, "Update");
		// A routine whose object is inactive waits here and resumes once the object is active
		// again; Unity stops an object's coroutines when it is deactivated.
		foreach (var r in routines.ToList())
			if (r.due <= Time.time + 0.001f && r.owner.gameObject.activeInHierarchy)
			{
				routines.Remove(r);
				r.owner.StartCoroutine(r.routine);
			}
		foreach (var b in Live()) Send(b, "LateUpdate");
		down.Clear();
		if (requestedLevel != null) { string level = requestedLevel; Clear(); requestedLevel = level; }
		else frame++;
	}

	internal static void Schedule(MonoBehaviour owner, IEnumerator routine)
	{
		if (routine.MoveNext())
			routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime)));
	}

	// The components of a kind on the given objects (all when none is given) that are active in the hierarchy.
	static IEnumerable<T> Active<T>(params GameObject[] only) =>
		(only.Length == 0 ? objects.ToList() : only.ToList()).Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();

	internal static IEnumerable<Collider> Colliders() => Active<Collider>().Where(c => c.enabled);

	static List<MonoBehaviour> Live(params GameObject[] only) => Active<MonoBehaviour>(only).Where(b => b.enabled).ToList();

	// Messages are called by name, public or not, like the engine does.
	static void Send(MonoBehaviour b, string message, params object[] args)
	{
		var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method != null) method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
	}
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion
{
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	// z is applied first, then x, then y.
	public static Quaternion Euler(float x, float y, float z)
	{
		Quaternion Axis(float deg, float ax, float ay, float az)
		{
			float h = deg * MathF.PI / 360, s = MathF.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(h));
		}
		return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
	}

	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

	public Vector3 eulerAngles
	{
		get
		{
			float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
			float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
			float pitch = MathF.Asin(Math.Clamp(-m12, -1, 1)), yaw, roll = 0;
			if (MathF.Abs(m12) < 0.99999f) { yaw = MathF.Atan2(m02, m22); roll = MathF.Atan2(m10, m11); }
			else yaw = MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
			float Deg(float r) => ((r * 180 / MathF.PI) % 360 + 360) % 360;
			return new Vector3(Deg(pitch), Deg(yaw), Deg(roll));
		}
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
		return new Vector3(r.x, r.y, r.z);
	}

	// Component-wise along the shorter way, then normalized.
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
	{
		t = Mathf.Clamp01(t);
		float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
		var q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
		float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
	}
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color black => new Color(0, 0, 0, 1);
	public static Color Lerp(Color x, Color y, float t)
	{
		t = Mathf.Clamp01(t);
		return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
	}
}

public class Material { public Color color = new Color(1, 1, 1, 1); }

public static class Mathf
{
	public static float Clamp01(float t) => Math.Clamp(t, 0, 1);
	public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	public static float SmoothStep(float from, float to, float t)
	{
		t = Clamp01(t);
		t = -2 * t * t * t + 3 * t * t;
		return to * t + from * (1 - t);
	}
}

public static class Time
{
	/// <summary>
	/// A fixed 1/60 s per frame, so time is exactly frame / 60; Unity measures the real frame time.
	/// </summary>
	public static float deltaTime => 1 / 60f;
	public static float time => Engine.frame * deltaTime;
}

public static class Random
{
	static System.Random random = new System.Random();
	public static int Range(int min, int max) => random.Next(min, max);
}

public static class Screen { public static int sleepTimeout; }
public static class SleepTimeout { public const int NeverSleep = -1; }
public enum KeyCode { Space }
public enum FullScreenMovieControlMode { Hidden }
public static class Debug { public static void Log(object message) { Engine.Print("Debug.Log " + message); } }
public static class Input { public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key); }
public static class AudioListener { public static float volume = 1; }

public static class Application
{
	public static void LoadLevel(string name) { Engine.Print("LoadLevel " + name); Engine.requestedLevel = name; }
	/// <summary>
	/// Prints only and writes no file, unlike Unity, which saves the image.
	/// </summary>
	public static void CaptureScreenshot(string file, int size) { Engine.Print($"CaptureScreenshot {file} x{size}"); }
}

public static class Handheld
{
	/// <summary>
	/// Prints and returns at once, whereas Unity plays the movie.
	/// </summary>
	public static void PlayFullScreenMovie(string file, Color background, FullScreenMovieControlMode mode) { Engine.Print($"PlayFullScreenMovie {file} {mode}"); }
}

public class WaitForSeconds
{
	public float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class GameObject
{
	public string name, tag = "Untagged";
	public bool activeSelf { get; private set; } = true;
	internal List<Component> components = new List<Component>();
	public Transform transform { get; }

	public GameObject(string name = "GameObject")
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public void SetActive(bool value)
	{
		if (value != activeSelf) Engine.Print($"SetActive {name} {value}");
		activeSelf = value;
	}

	public T AddComponent<T>() where T : Component, new()
	{
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string name => gameObject.name;
	public bool CompareTag(string tag) => gameObject.tag == tag;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public static implicit operator bool(Component c) => c != null;
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
	/// <summary>Runs to the first yield at once; the rest follows in the frames that it waits for.</summary>
	public void StartCoroutine(IEnumerator routine) { Engine.Schedule(this, routine); }
}

/// <summary>One position and one rotation; the parent only forms the hierarchy.</summary>
public class Transform : Component, IEnumerable
{
	Transform parentTransform;
	List<Transform> children = new List<Transform>();
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;

	public Transform parent
	{
		get => parentTransform;
		set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
	}

	public Quaternion localRotation { get => rotation; set => rotation = value; }
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
	public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

	// Faces the point with no roll; a positive pitch looks down.
	public void LookAt(Vector3 point)
	{
		var d = point - position;
		rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
	}

	public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class Light : Behaviour { }

public class AudioSource : Behaviour
{
	float level = 1;
	bool paused;
	public float pitch = 1;
	public float volume { get => level; set => level = Mathf.Clamp01(value); }
	public bool isPlaying { get; private set; }

	void Change(string call, bool playing, bool pause)
	{
		if (call == "Play" || playing != isPlaying || pause != paused) Engine.Print($"{name} {call}");
		isPlaying = playing; paused = pause;
	}

	public void Play() { Change("Play", true, false); }
	public void Pause() { if (isPlaying) Change("Pause", false, true); }
	public void UnPause() { if (paused) Change("UnPause", true, false); }
	public void Stop() { Change("Stop", false, false); }
}

public class AnimationState { public float speed = 1; }

public class Animation : Behaviour
{
	Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	/// <summary>
	/// An unknown name creates a state here, whereas Unity returns null for a clip it does not
	/// have. Here speed is only a stored number, since nothing plays.
	/// </summary>
	public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
}

/// <summary>An axis-aligned box of the given size, centred on its object.</summary>
public class Collider : Component
{
	public Vector3 size = new Vector3(1, 1, 1);
	public bool isTrigger, enabled = true;

	internal bool Overlaps(Collider other)
	{
		Vector3 d = transform.position - other.transform.position;
		return MathF.Abs(d.x) * 2 < size.x + other.size.x && MathF.Abs(d.y) * 2 < size.y + other.size.y && MathF.Abs(d.z) * 2 < size.z + other.size.z;
	}

	// Where the ray enters the box, or -1 when it misses it or starts inside it.
	internal float Entry(Vector3 origin, Vector3 direction)
	{
		float near = float.MinValue, far = float.MaxValue;
		float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
		float[] c = { transform.position.x, transform.position.y, transform.position.z }, s = { size.x, size.y, size.z };
		for (int i = 0; i < 3; i++)
		{
			float lo = c[i] - s[i] / 2, hi = c[i] + s[i] / 2;
			if (d[i] == 0) { if (o[i] < lo || o[i] > hi) return -1; continue; }
			float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
			near = MathF.Max(near, MathF.Min(t1, t2)); far = MathF.Min(far, MathF.Max(t1, t2));
		}
		return near > 0 && near <= far ? near : -1;
	}
}

public struct RaycastHit
{
	public Collider collider;
	public float distance;
}

public static class Physics
{
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
	{
		hit = default;
		float length = direction.magnitude;
		foreach (var c in Engine.Colliders())
		{
			float t = c.Entry(origin, direction * (1 / length));
			if (t >= 0 && t <= maxDistance && (hit.collider == null || t < hit.distance)) hit = new RaycastHit { collider = c, distance = t };
		}
		return hit.collider != null;
	}
}
