using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the stand-in's time, scene and input are static.
public class JobTests
{
	static T Get<T>(string name) => Scenes.built[name].GetComponent<T>();

	/// <summary>
	/// Console.Out is restored in finally, so a failing run does not leave later output captured.
	/// </summary>
	static string Printed(Action run)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try { run(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void SplashShowsTheImageAfterTheMovieStartsThenLoadsTheDoor()
	{
		// Run rounds to frames, so 1.9, 0.2, 18.8 and 0.3 s are 114, 12, 1128 and 18 frames: the
		// image shows between 1.9 and 2.1 s, and the door loads between 20.9 and 21.2 s.
		Scenes.Load("splash");
		string printed = Printed(() => Scenes.Run(1.9f));
		Assert.Contains("PlayFullScreenMovie", printed);
		Assert.False(Scenes.built["splash image"].activeSelf);
		Scenes.Run(0.2f);
		Assert.True(Scenes.built["splash image"].activeSelf);
		Scenes.Run(18.8f);
		Assert.Equal("splash", Scenes.current);
		Scenes.Run(0.3f);
		Assert.Equal("deur", Scenes.current);
	}

	static float DoorOpen(Introscene intro) => (360 - intro.door.eulerAngles.y) % 360;

	[Fact]
	public void GazeZoomsToTheDoorAndGazeOpensItThenTheCoasterLoads()
	{
		Scenes.Load("deur");
		var intro = Get<Introscene>("Intro");
		// Space counts for the first frame only. The player's yaw is 0, facing +z toward the door
		// at z 0 from z -22.5.
		Engine.Press(KeyCode.Space);
		Scenes.Run(2.9f);
		Assert.Equal(-22.5f, intro.player.position.z);
		Assert.False(intro.woosh.isPlaying);
		Assert.InRange(intro.fadeSphere.color.a, 0.001f, 0.1f);
		Scenes.Run(0.2f);
		Assert.True(intro.woosh.isPlaying);
		Scenes.Run(3);
		Assert.Equal(-2, intro.player.position.z, 0.01f);
		Assert.True(intro.impact.isPlaying && intro.squeek.isPlaying);
		Scenes.Run(4.1f);
		Assert.Equal(75, DoorOpen(intro), 0.1f);
		Assert.False(intro.squeek.isPlaying);
		Assert.True(intro.fadeSphere.color.a > 0.5f);
		Scenes.Run(2);
		Assert.Equal("abncoaster", Scenes.current);
	}

	[Fact]
	public void SpaceStartsTheZoomAndLookingAwayPausesTheCreakAndClosesTheDoor()
	{
		Scenes.Load("deur");
		var intro = Get<Introscene>("Intro");
		// Yaw 90 faces +x, away from the door. Without Space nothing starts within 3.5 s; with
		// Space the zoom starts even while looking away.
		intro.player.eulerAngles = new Vector3(0, 90, 0);
		Scenes.Run(3.5f);
		Assert.False(intro.woosh.isPlaying);
		Engine.Press(KeyCode.Space);
		Scenes.Run(3.2f);
		Assert.True(intro.woosh.isPlaying && intro.squeek.isPlaying == false);
		intro.player.eulerAngles = Vector3.zero;
		Scenes.Run(2);
		Assert.True(intro.squeek.isPlaying);
		float open = DoorOpen(intro);
		intro.player.eulerAngles = new Vector3(0, 90, 0);
		Scenes.Run(0.5f);
		Assert.False(intro.squeek.isPlaying);
		Assert.True(DoorOpen(intro) < open);
		Scenes.Run(2);
		Assert.Equal(0, DoorOpen(intro), 0.01f);
		Assert.Equal("deur", Scenes.current);
	}

	[Fact]
	public void RideFadesInRampsUpAndAnswersTheSlopeNeverBelowMinimum()
	{
		Scenes.Load("abncoaster");
		var ride = Get<AnimationController>("Ride");
		Scenes.Run(1.5f);
		Assert.InRange(ride.fadeMaterial.color.a, 0.3f, 0.7f);
		Assert.InRange(AudioListener.volume, 0.3f, 0.7f);
		Assert.Equal(0, ride.speed);
		Scenes.Run(2.5f);
		Assert.False(Scenes.built["fade"].activeSelf);
		Assert.InRange(ride.speed, 0.05f, 0.2f);
		float lowest = 1, highest = 0;
		// Each pass runs one frame, until the brake trigger is hit or 40 s pass. lowest counts
		// only after 5.1 s, past the ramp-up, and must equal minimumspeed exactly: the speed
		// reaches that floor but never drops under it.
		while (!ride.brake && Time.time < 40)
		{
			Scenes.Run(Time.deltaTime);
			if (Time.time > 5.1f) lowest = Math.Min(lowest, ride.speed);
			highest = Math.Max(highest, ride.speed);
		}
		Assert.Equal(ride.minimumspeed, lowest);
		Assert.True(highest > 2);
		Assert.Equal(ride.speed, Get<Animation>("Ride")["Take 001"].speed);
		// For example, speed 1.5 gives pitch 0.75 + 0.5 = 1.25.
		Assert.Equal(0.75f + ride.speed / 3, ride.cartSound.pitch, 0.001f);
		Assert.True(ride.cartSound.volume > 0.9f);
	}

	[Fact]
	public void BrakeFadesOutAndLoadsTheEnding()
	{
		Scenes.Load("abncoaster");
		var ride = Get<AnimationController>("Ride");
		Scenes.Run(10);
		float speed = ride.speed;
		// Moving the brake's trigger onto the cart makes them overlap on the next frame, so the
		// brake fires wherever the cart is.
		Scenes.built["brake"].transform.position = ride.cart.position;
		Scenes.Run(0.5f);
		Assert.True(ride.brake && Scenes.built["fade"].activeSelf);
		Assert.True(ride.speed < speed);
		Assert.InRange(ride.fadeMaterial.color.a, 0.3f, 0.7f);
		Scenes.Run(0.6f);
		Assert.Equal("ending", Scenes.current);
	}

	[Fact]
	public void RoomsStartHiddenAndShowWhileTheCartIsInTheirTrigger()
	{
		Scenes.Load("abncoaster");
		var bed = Scenes.built["bed"];
		var table = Scenes.built["table"];
		// The bedroom trigger spans cart z 14 to 26: the cart has not reached it at 1 s, is inside
		// at 10 s, and has left by 15 s.
		Scenes.Run(1);
		Assert.False(bed.activeSelf);
		Scenes.Run(9);
		Assert.True(bed.activeSelf && Get<Light>("bedroom lamp").gameObject.activeSelf);
		Assert.False(table.activeSelf);
		var rooms = Get<Roomswitch>("Rooms");
		// A room name that is not listed changes nothing in either direction.
		rooms.ToggleOff("zolder");
		rooms.ToggleOn("zolder");
		Assert.True(bed.activeSelf);
		Assert.False(table.activeSelf);
		Scenes.Run(5);
		Assert.False(bed.activeSelf);
	}

	[Fact]
	public void FlameIsOnOnlyWhileTheCartIsInsideTheTrigger()
	{
		Scenes.Load("abncoaster");
		var flame = Scenes.built["flame"];
		Scenes.Run(1);
		// The cart has not moved by 1 s. At z 1 the flamethrower's 4-deep box overlaps it (|dz| <
		// 3), and back at z 70 the overlap ends.
		Scenes.built["flamethrower"].transform.position = new Vector3(0, 0, 1);
		Scenes.Run(0.1f);
		Assert.True(flame.activeSelf);
		Scenes.built["flamethrower"].transform.position = new Vector3(0, 0, 70);
		Scenes.Run(0.1f);
		Assert.False(flame.activeSelf);
	}

	[Fact]
	public void OnlyTheNearestLightsStayOnAndAFartherOneComesBack()
	{
		Scenes.Load("abncoaster");
		string On() => string.Concat(Enumerable.Range(0, 8).Where(i => Get<Light>("light " + i).enabled));
		Scenes.Run(0.1f);
		// With the cart at the origin, lights 0 to 3 at z 0 to 60 are the four nearest. Light 7
		// moved to z 5 (about 6.2 away) displaces light 3 (about 60.1 away).
		Assert.Equal("0123", On());
		Scenes.built["light 7"].transform.position = new Vector3(3, 2, 5);
		Scenes.Run(0.1f);
		Assert.Equal("0127", On());
		Scenes.built["light 7"].transform.position = new Vector3(3, 2, 140);
		Scenes.Run(0.1f);
		Assert.Equal("0123", On());
	}

	[Fact]
	public void SmokeDetectorBeepsEverySpeedSecondsAndSwitchesItsLightEveryTwice()
	{
		Scenes.Load("abncoaster");
		var light = Get<Light>("smoke detector");
		// AudioSource.Play always prints "<name> Play", so each beep is one such line.
		int Beeps(float seconds) => Printed(() => Scenes.Run(seconds)).Split('\n').Count(l => l.Contains("smoke detector Play"));
		// There is one beep in each window ending at 5.1, 10.1 and 15.1 s; the light is on after
		// the first two beeps and off after the third.
		Assert.Equal(0, Beeps(4.9f));
		Assert.False(light.enabled);
		Assert.Equal(1, Beeps(0.2f));
		Assert.True(light.enabled);
		Assert.Equal(1, Beeps(5));
		Assert.True(light.enabled);
		Assert.Equal(1, Beeps(5));
		Assert.False(light.enabled);
	}

	[Fact]
	public void CameraEasesTowardTheCartWithItsYawOnly()
	{
		Scenes.Load("abncoaster");
		var camera = Scenes.built["Camera"].transform;
		var cart = Scenes.built["cart"].transform;
		// 0.05 s is 3 frames. The camera starts about 5.1 from the cart, so a gap under 4.5 shows
		// it has eased in, and its pitch and roll stay 0.
		Scenes.Run(0.05f);
		float gap = Vector3.Distance(camera.position, cart.position);
		Assert.InRange(gap, 1, 4.5f);
		Assert.Equal(new Vector3(0, cart.eulerAngles.y, 0), camera.eulerAngles);
		Scenes.Run(1);
		Assert.True(Vector3.Distance(camera.position, cart.position) < 0.1f);
	}

	[Fact]
	public void EndingCameraFollowsItsObjectFacingTheOrigin()
	{
		Scenes.Load("ending");
		var camera = Scenes.built["Camera"].transform;
		Scenes.Run(0.5f);
		var position = camera.position;
		Assert.InRange(Vector3.Distance(position, Scenes.built["focus"].transform.position), 3, 11);
		var toOrigin = Vector3.zero - position;
		Assert.True(Vector3.Distance(camera.TransformDirection(Vector3.forward), toOrigin * (1 / toOrigin.magnitude)) < 0.001f);
	}

	[Fact]
	public void FlickerStaysWithinReachOfItsStart()
	{
		Scenes.Load("abncoaster");
		var flicker = Scenes.built["flicker"].transform;
		var start = flicker.position;
		bool moved = false;
		// Eased toward points 2.5 off its start on x or z, it stays within the diamond between them.
		for (int i = 0; i < 300; i++)
		{
			Scenes.Run(Time.deltaTime);
			var d = flicker.position - start;
			Assert.True(Math.Abs(d.x) + Math.Abs(d.z) <= 2.501f && d.y == 0);
			moved |= d.magnitude > 0.1f;
		}
		Assert.True(moved);
	}

	[Fact]
	public void EndingFadesInHoldsFadesOutAndLoadsTheDoor()
	{
		Scenes.Load("ending");
		var end = Get<Ending>("End");
		Scenes.Run(1);
		Assert.InRange(end.endMaterial.color.a, 0.4f, 0.6f);
		Scenes.Run(5.9f);
		Assert.Equal(1, end.endMaterial.color.a);
		Scenes.Run(0.6f);
		Assert.InRange(end.endMaterial.color.a, 0.3f, 0.7f);
		Scenes.Run(0.6f);
		Assert.Equal("deur", Scenes.current);
	}

	[Fact]
	public void SpaceSavesNumberedScreenshots()
	{
		Scenes.Load("abncoaster");
		string printed = Printed(() =>
		{
			// A press lasts one frame, so two presses in separate runs give two captures, numbered
			// from 0, each with size 6.
			Engine.Press(KeyCode.Space);
			Scenes.Run(0.1f);
			Engine.Press(KeyCode.Space);
			Scenes.Run(0.1f);
		});
		Assert.Contains("CaptureScreenshot Screenshot0.png x6", printed);
		Assert.Contains("Debug.Log done 0", printed);
		Assert.Contains("CaptureScreenshot Screenshot1.png x6", printed);
		Assert.Contains("Debug.Log done 1", printed);
	}
}
