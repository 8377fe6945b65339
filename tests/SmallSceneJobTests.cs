/*
 * Each test builds a small scene the way the game's scene is built: Make creates objects inactive
 * and parented, the test adds and wires components, then turns them on. Every test first resets
 * the shared static engine world through Play.Fresh or Play.Start, then advances simulated time
 * with EngineHost.Step or Run and checks the results. Near compares vectors within a small
 * distance. The blackbox test instead patches a component onto the full game scene.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job for the scripts the game's scene doesn't hold, each in a small scene built as the
/// scene is: objects made inactive, wired, then turned on.
/// </summary>
public class SmallSceneJobTests
{
	/// <summary>
	/// The object is switched off before it is parented, so components added afterwards can be
	/// wired before they start; the caller must call SetActive(true) itself.
	/// </summary>
	internal static GameObject Make(string name, Transform parent = null)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// Passes when the vectors are less than 0.001 apart; on failure the message shows both
	/// vectors.
	/// </summary>
	internal static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
	}

	[Fact]
	public void BlackBoxScreenTapStartsCountdownOrReloads()
	{
		// Each tap type gets its own fresh start, so the scene reload in the RELOADGAME case does
		// not carry into the other case.
		foreach (var tap in new[] { BlackBoxScreen.TapType.RELOADGAME, BlackBoxScreen.TapType.SWITCHBLACKBOX })
		{
			Play.Start();
			var levels = Play.Levels;
			// The blackbox's own click handler is turned off, so the tap results below come from
			// the BlackBoxScreen added here.
			Play.Get<MenuItemClick>("blackbox").enabled = false;
			var menu = Play.Find("menuDead");
			// The menu is switched off before the screen is added, so onTap and its references are
			// set before the component first runs.
			menu.SetActive(false);
			var screen = menu.AddComponent<BlackBoxScreen>();
			screen.onTap = tap;
			screen.controller1 = Play.Get<SteamVR_TrackedObject>("hand_left");
			screen.controller2 = Play.Get<SteamVR_TrackedObject>("hand_right");
			screen.blackbox = Play.Get<BlackBox>("blackbox");
			menu.SetActive(true);
			// A trigger 0.2 s after the menu appears does not count: the same controller stays and
			// no countdown starts. The trigger 1.1 s after it appears counts and sends exactly one
			// pulse to the right hand.
			Play.Do("wait 0.2", "trigger", "wait 0.5");
			Assert.Same(levels, Play.Levels);
			Assert.False(Play.Find("countdown").activeSelf);
			Play.Do("wait 0.4", "trigger", "wait 0.1");
			Assert.Single(Play.Right.pulses);
			// A reload replaces the level controller and makes the game scene active again;
			// continue skips the countdown checks, which only apply to the switch case.
			if (tap == BlackBoxScreen.TapType.RELOADGAME)
			{
				Assert.NotSame(levels, Play.Levels);
				Assert.Equal(GameScene.Name, SceneManager.GetActiveScene().name);
				Assert.Empty(EngineHost.loggedErrors);
				continue;
			}
			// The switch starts the countdown at "3", and 6 s later the rig is in the world.
			Assert.Equal("3", Play.Text("countdown"));
			Play.Do("wait 6");
			Assert.Equal(LevelController.RigState.WORLD, levels.GetRigState());
		}
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void ThunderGiantMonsterAndPortal()
	{
		Play.Fresh();
		var thunder = Make("thunder");
		var light = thunder.AddComponent<Thunder>().GetComponent<Light>();
		thunder.SetActive(true);
		// 1100 steps of 0.02 s cover 22 s. calm holds the brightest light seen in the first 5 s,
		// and strikes counts each change of intensity to exactly 10.
		float calm = 0, last = 0;
		int strikes = 0;
		for (int i = 0; i < 1100; i++)
		{
			EngineHost.Step(0.02f);
			if (Time.time < 5) calm = Mathf.Max(calm, light.intensity);
			if (light.intensity == 10 && last != 10) strikes++;
			last = light.intensity;
		}
		// Between strikes the light stays between 0.1 and 0.3, and 22 s gives two to four strikes.
		Assert.InRange(calm, 0.1f, 0.3f);
		Assert.InRange(strikes, 2, 4);

		var target = new GameObject("target");
		target.transform.position = new Vector3(0, 5, 20);
		var giant = Make("giant").AddComponent<GiantMonster>();
		giant.target = target.transform;
		giant.gameObject.SetActive(true);
		// After 2.1 s the giant has grown to scale 12 and reached the target's position.
		giant.ScaleUp();
		EngineHost.Run(2.1f);
		Near(Vector3.one * 12, giant.transform.localScale);
		Near(target.transform.position, giant.transform.position);

		var eye = Make("eye");
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>().fieldOfView = 75;
		eye.transform.position = new Vector3(0, 1.6f, 0);
		eye.transform.rotation = Quaternion.Euler(20, 0, 0);
		var exit = Make("exit").AddComponent<Portal>();
		exit.transform.position = new Vector3(50, 0, 0);
		var view = Make("portalCamera").AddComponent<Camera>();
		var projector = Make("projector").AddComponent<Projector>();
		projector.material = new Material(Shader.Find("Projector/Multiply"));
		var screen = Make("screen");
		var portal = Make("portal").AddComponent<Portal>();
		portal.exitPortal = exit;
		portal.camerarig = view.transform;
		portal.projector = projector.transform;
		portal.screen = screen.transform;
		foreach (var g in new[] { eye, view.gameObject, projector.gameObject, screen, portal.gameObject }) g.SetActive(true);
		// One step runs with the screen at the origin. The screen is then moved, and the second
		// step shows the portal reading its new position.
		EngineHost.Step(0.02f);
		screen.transform.position = new Vector3(1, 1, 3);
		EngineHost.Step(0.02f);
		var texture = view.targetTexture;
		// The portal camera renders into a 1080 by 1080 texture with a 24-bit depth buffer. The
		// projector shows that same texture, and the camera copies the eye's 75° field of view.
		Assert.Equal(new[] { 1080, 1080, 24 }, new[] { texture.width, texture.height, texture.depth });
		Assert.Same(texture, projector.material.GetTexture("_ShadowTex"));
		Assert.Equal(75f, view.fieldOfView);
		var eyePos = eye.transform.TransformPoint(SteamVR.instance.eyes[0].pos);
		// The portal camera sits at the exit minus the screen-to-eye offset. With a zero eye
		// offset this is (50,0,0) − ((1,1,3) − (0,1.6,0)) = (49, 0.6, −3). It copies the eye's 20°
		// pitch, and the projector sits at the eye.
		Near(exit.transform.position - (screen.transform.position - eyePos), view.transform.position);
		Assert.Equal(20, view.transform.eulerAngles.x, 2);
		Near(eyePos, projector.transform.position);
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void TypingDateAndViews()
	{
		Play.Fresh();
		var views = Make("views");
		var panel = Make("panel", views.transform);
		var show = panel.AddComponent<DOTweenAnimation>();
		show.id = "show";
		show.duration = 0.5f;
		show.endValueV3 = Vector3.up;
		var hide = panel.AddComponent<DOTweenAnimation>();
		hide.id = "hide";
		hide.duration = 0.4f;
		hide.delay = 0.1f;
		panel.AddComponent<View>();
		var title = Make("title", views.transform);
		title.AddComponent<TextMesh>().text = "HELLO_";
		title.AddComponent<TypeEffect>();
		var date = Make("date", views.transform);
		date.AddComponent<TextMesh>();
		date.AddComponent<TypeEffect>();
		date.AddComponent<DateAndTimeText>();
		var typer = Make("typer");
		typer.AddComponent<TextMesh>();
		typer.AddComponent<TextFieldTyper>().isDateTime = true;
		var manager = views.AddComponent<ViewManager>();
		foreach (var g in new[] { panel, title, date, typer, views }) g.SetActive(true);
		// Turning the title on clears its text; the TypeEffect types "HELLO_" back within 3 s.
		Assert.Equal("", title.GetComponent<TextMesh>().text);
		EngineHost.Step(0.02f);
		typer.GetComponent<TextFieldTyper>().HideText();
		// Typing restarts from empty, so after 0.06 s at most one character is shown.
		typer.GetComponent<TextFieldTyper>().InitType();
		EngineHost.Run(0.06f);
		Assert.InRange(typer.GetComponent<TextMesh>().text.Length, 0, 1);
		EngineHost.Run(3);
		Assert.Equal("HELLO_", title.GetComponent<TextMesh>().text);
		Assert.Matches(@"^DATE: [A-Z]{3} \d{1,2}/\d{1,2}/\d{4} \d{1,2}:\d{1,2}$", date.GetComponent<TextMesh>().text);
		// The typer pads the hour and minute to two digits; the date text may not.
		Assert.Matches(@"^DATE: [A-Z]{3} \d{1,2}/\d{1,2}/\d{4} \d\d:\d\d$", typer.GetComponent<TextMesh>().text);
		Near(Vector3.up, panel.transform.localPosition);

		EngineHost.RegisterScene("Next", () => new GameObject("nextRoom"));
		// The hide tween has a 0.1 s delay and lasts 0.4 s, so the views are still there at 0.4 s.
		// By 0.6 s the "Next" scene has replaced them.
		manager.LoadScene("Next");
		EngineHost.Run(0.4f);
		Assert.NotNull(Play.Find("views"));
		EngineHost.Run(0.2f);
		Assert.Equal("Next", SceneManager.GetActiveScene().name);
		Assert.Null(Play.Find("views"));
		Assert.NotNull(Play.Find("nextRoom"));
		// Hidden from the start, a manager loads the scene at once.
		var hidden = Make("hiddenViews").AddComponent<ViewManager>();
		hidden.showOnStart = false;
		hidden.gameObject.SetActive(true);
		EngineHost.Step(0.02f);
		EngineHost.RegisterScene("Last", () => new GameObject("lastRoom"));
		hidden.LoadScene("Last");
		EngineHost.Step(0.02f);
		Assert.NotNull(Play.Find("lastRoom"));
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void ControllerTestTools()
	{
		Play.Fresh();
		var rig = Make("rig");
		// The rig is turned 90° about y, so the device's local velocity (0,1,2) becomes (2,1,0) in
		// the world, and its angular velocity (0,0,3) becomes (3,0,0).
		rig.transform.rotation = Quaternion.Euler(0, 90, 0);
		var hand = Make("hand", rig.transform);
		var thrower = hand.AddComponent<SteamVR_TestThrow>();
		hand.GetComponent<SteamVR_TrackedObject>().index = SteamVR_TrackedObject.EIndex.Device1;
		var attach = Make("attach", hand.transform).AddComponent<Rigidbody>();
		attach.transform.localPosition = new Vector3(0, 0, 0.1f);
		var ball = EngineHost.CreatePrefab("ball");
		ball.AddComponent<Rigidbody>();
		thrower.prefab = ball;
		thrower.attachPoint = attach;
		Make("vibration", hand.transform).AddComponent<VibrationTest>();
		var feedback = Make("feedback", hand.transform).AddComponent<TriggerHapticFeedback>();
		foreach (Transform t in hand.transform) t.gameObject.SetActive(true);
		rig.SetActive(true);
		hand.SetActive(true);
		var device = SteamVR_Controller.Input(1);
		device.velocity = new Vector3(0, 1, 2);
		device.angularVelocity = new Vector3(0, 0, 3);
		// With no press, no ball is spawned and no pulse is sent.
		EngineHost.Run(0.5f);
		Assert.Empty(device.pulses);
		Assert.Null(Play.Find("ball(Clone)"));

		// Pressing spawns a ball clone held at the attach point by a FixedJoint, with ten pulses
		// of strength 1000.
		device.HostPress();
		EngineHost.Run(0.2f);
		var held = Play.Find("ball(Clone)");
		Assert.NotNull(held.GetComponent<FixedJoint>());
		Near(attach.transform.position, held.transform.position);
		Assert.Equal(10, device.pulses.Count(p => p == 1000));
		// Releasing removes the joint and throws the ball with the rotated velocities.
		// maxAngularVelocity is raised to match the angular speed of 3.
		device.HostRelease();
		EngineHost.Step(0.02f);
		var body = held.GetComponent<Rigidbody>();
		Assert.Null(held.GetComponent<FixedJoint>());
		Near(new Vector3(2, 1, 0), body.velocity);
		Near(new Vector3(3, 0, 0), body.angularVelocity);
		Assert.Equal(3, body.maxAngularVelocity, 3);
		device.pulses.Clear();
		EngineHost.Run(0.5f);
		Assert.Empty(device.pulses);
		feedback.DoVibrate();
		EngineHost.Run(0.5f);
		Assert.Equal(8, device.pulses.Count);
		// About 14.5 s after the throw the ball still exists, and by about 15.5 s it is gone.
		EngineHost.Run(13.5f);
		Assert.NotNull(Play.Find("ball(Clone)"));
		EngineHost.Run(1);
		Assert.Null(Play.Find("ball(Clone)"));

		var source = SteamVR_TrackedCamera.Source(true);
		var material = new Material(Shader.Find("Unlit/Texture"));
		var video = Make("video");
		var tracked = video.AddComponent<SteamVR_TestTrackedCamera>();
		tracked.material = material;
		tracked.target = Make("quad", video.transform).transform;
		video.SetActive(true);
		// With no camera on the source, the component turns itself off without taking a reference.
		Assert.False(tracked.enabled);
		Assert.Equal(0ul, source.refCount);
		source.hasCamera = source.hasTracking = true;
		source.texture = new Texture2D(640, 480);
		// vMin above vMax flips the image: offset (uMin, vMin) = (0.25, 0.9), scale (0.75 − 0.25,
		// 0.1 − 0.9) = (0.5, −0.8).
		source.frameBounds = new Valve.VR.VRTextureBounds_t { uMin = 0.25f, uMax = 0.75f, vMin = 0.9f, vMax = 0.1f };
		source.transform.pos = new Vector3(0, 0, 1);
		tracked.enabled = true;
		EngineHost.Step(0.02f);
		// Once enabled, the component holds one reference to the source and shows its texture on
		// the material.
		Assert.Equal(1ul, source.refCount);
		Assert.Same(source.texture, material.mainTexture);
		Near(new Vector2(0.25f, 0.9f), material.mainTextureOffset);
		Near(new Vector2(0.5f, -0.8f), material.mainTextureScale);
		Near(new Vector3(1, 1.2f, 1), tracked.target.localScale);
		Near(new Vector3(0, 0, 1), tracked.target.localPosition);
		Assert.Empty(EngineHost.loggedErrors);
	}
}
