using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Builds the four scenes in code, with every script of src/ placed and wired, and plays them.</summary>
public static class Scenes
{
	public static string current;
	/// <summary>The objects of the current scene by name, hidden ones too.</summary>
	public static Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

	public static void Load(string name)
	{
		// Engine.Clear comes first so the old scene's objects, coroutines and pending level
		// request are gone; built is emptied too, or old names would still resolve.
		Engine.Clear();
		built.Clear();
		current = name;
		// An unknown name throws only after both clears, so it leaves an empty scene behind.
		if (name == "splash") Add<Splash>("Splash").splash = Make("splash image", 0, 0, 0);
		else if (name == "deur") Door();
		else if (name == "abncoaster") Coaster();
		else if (name == "ending") Ending();
		else throw new ArgumentException("no scene " + name);
	}

	/// <summary>Runs frames for that many seconds, loading the level that the scripts ask for.</summary>
	public static void Run(float seconds)
	{
		// The frame count is seconds / deltaTime rounded: Run(1.9f) gives 114 frames of 1/60 s,
		// and Run(0.005f) gives none.
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
		{
			Engine.Frame();
			// Frame has already emptied the scene but kept the request. Load clears again, which
			// nulls the request, so the level loads once and the remaining frames run in it from
			// time 0.
			if (Engine.requestedLevel != null) Load(Engine.requestedLevel);
		}
	}

	public static string Status()
	{
		string F(float f) => f.ToString("0.00");
		switch (current)
		{
			case "splash": return "splash: image " + (built["splash image"].activeSelf ? "shown" : "hidden");
			case "deur":
				var intro = built["Intro"].GetComponent<Introscene>();
				// Yaw reads back in 0 to 360, so (360 - y) % 360 turns 285 into 75 degrees open
				// and 0 into 0.
				return $"deur: player z {F(intro.player.position.z)}, door {F((360 - intro.door.eulerAngles.y) % 360)} deg open, fade {F(intro.fadeSphere.color.a)}";
			case "abncoaster":
				var ride = built["Ride"].GetComponent<AnimationController>();
				var rooms = built["Rooms"].GetComponent<Roomswitch>().rooms.Where(r => r.objects.All(o => o.activeSelf)).Select(r => r.name);
				return $"abncoaster: cart {ride.cart.position} speed {F(ride.speed)}, sound {F(ride.cartSound.volume)} pitch {F(ride.cartSound.pitch)}, "
					+ $"overlay {F(ride.fadeMaterial.color.a)}, lights on {built["Lights"].transform.Cast<Transform>().Count(t => t.GetComponent<Light>().enabled)}, "
					+ $"rooms shown [{string.Join(" ", rooms)}], flame {(built["flame"].activeSelf ? "on" : "off")}";
			default:
				return $"ending: alpha {F(built["End"].GetComponent<Ending>().endMaterial.color.a)}, camera {built["Camera"].transform.position}";
		}
	}

	static GameObject Make(string name, float x, float y, float z, Transform parent = null)
	{
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		o.transform.parent = parent;
		return built[name] = o;
	}

	static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new() => Make(name, x, y, z).AddComponent<T>();

	static Collider Box(GameObject o, float x, float y, float z, bool trigger = true, string tag = "Untagged")
	{
		var c = o.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		c.isTrigger = trigger;
		o.tag = tag;
		return c;
	}

	static void Door()
	{
		var intro = Add<Introscene>("Intro");
		intro.player = Make("Camera", 0, 1.5f, -22.5f).transform;
		intro.door = Make("door", 0, 0, 0).transform;
		Box(built["door"], 2, 4, 0.2f, false, "introdoor");
		Box(Make("start", 0, 1.5f, -12), 4, 4, 0.2f, true, "introstart");
		intro.woosh = Add<AudioSource>("woosh");
		intro.impact = Add<AudioSource>("impact");
		intro.squeek = Add<AudioSource>("squeek");
		intro.fadeSphere = new Material();
	}

	static void Coaster()
	{
		var ride = Add<AnimationController>("Ride");
		ride.gameObject.AddComponent<Animation>();
		var track = ride.gameObject.AddComponent<Track>();
		ride.cart = track.cart = Make("cart", 0, 0, 0).transform;
		// The cart is a solid box, so its trigger messages come only from the brake, room and
		// flamethrower boxes it meets.
		Box(ride.cart.gameObject, 1, 1, 2, false);
		ride.cartSound = ride.cart.gameObject.AddComponent<AudioSource>();
		ride.cartSound.Play();
		ride.fadeObject = Make("fade", 0, 0, 0);
		ride.fadeMaterial = new Material();
		Box(Make("brake", 0, 0, 170), 4, 20, 2);
		built["brake"].AddComponent<Brake>().animationcontroller = ride;

		var rooms = Add<Roomswitch>("Rooms");
		foreach (var (room, z, things) in new[] { ("slaapkamer", 20, new[] { "bed", "bedroom lamp" }), ("keuken", 110, new[] { "table", "kitchen lamp" }) })
		{
			rooms.rooms.Add(new Roomswitch.Room { name = room, objects = things.Select(t => Make(t, 4, 0, z)).ToList() });
			built[things[1]].AddComponent<Light>();
			// A depth of 10 plus the cart's 2 means the boxes overlap while the cart's z is within
			// 6 of the room's: 14 to 26 for slaapkamer.
			Box(Make(room, 0, 0, z), 4, 20, 10);
			built[room].AddComponent<Roomtrigger>().roomswitch = rooms;
		}
		var flamethrower = Add<Flamethrower>("flamethrower", 0, -2, 70);
		Box(flamethrower.gameObject, 4, 20, 4);
		flamethrower.flamethrower = Make("flame", 2, 0, 70);
		flamethrower.flamethrower.SetActive(false);

		var lights = Add<LightController>("Lights");
		lights.player = ride.cart;
		for (int i = 0; i < 8; i++) Make("light " + i, 3, 2, i * 20, lights.transform).AddComponent<Light>();
		Add<Rookmelder>("smoke detector", -3, 3, 40).speed = 5;
		built["smoke detector"].AddComponent<Light>();
		built["smoke detector"].AddComponent<AudioSource>();
		Add<flickering>("flicker", -5, 2, 90);
		Add<Controller>("Camera", 0, 1, -5).target = ride.cart;
		built["Camera"].AddComponent<ScreenCapture>();
	}

	static void Ending()
	{
		Add<Ending>("End").endMaterial = new Material();
		Add<FollowLookat>("Camera", 0, 2, -20).followObject = Make("focus", 6, 4, -8).transform;
	}
}

/// <summary>
/// Stands in for the imported clip "Take 001": moves the cart along the track as fast as that state's
/// speed says, pitched along each piece (270 is level, above it the nose points down).
/// </summary>
public class Track : MonoBehaviour
{
	public Transform cart;
	public Vector3[] points = { new Vector3(0, 0, 0), new Vector3(0, 0, 30), new Vector3(0, -8, 60), new Vector3(0, -8, 80), new Vector3(0, -4, 120), new Vector3(0, -4, 200) };
	/// <summary>
	/// Distance covered along the polyline; it is never reset.
	/// </summary>
	float travelled;

	void Update()
	{
		// The state's speed times 10 gives units a second, so at speed 1 the cart covers 1/6 unit
		// a frame.
		travelled += GetComponent<Animation>()["Take 001"].speed * 10 * Time.deltaTime;
		float left = travelled;
		for (int i = 0; i + 1 < points.Length; i++)
		{
			Vector3 piece = points[i + 1] - points[i];
			// Whole pieces are skipped except the last, where Lerp clamps at 1 and the cart stops
			// at (0, -4, 200). For example, travelled 45 skips the 30-long first piece and lands
			// 15/31.05 along the second, at (0, -3.87, 44.49).
			if (left > piece.magnitude && i + 2 < points.Length) { left -= piece.magnitude; continue; }
			cart.position = Vector3.Lerp(points[i], points[i + 1], left / piece.magnitude);
			// A slight bank keeps the roll off 0 and 180, between which the engine's angles read back.
			cart.rotation = Quaternion.Euler(270 - MathF.Atan2(piece.y, MathF.Sqrt(piece.x * piece.x + piece.z * piece.z)) * 180 / MathF.PI, 0, 1);
			break;
		}
	}
}
