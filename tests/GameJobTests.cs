/*
 * Each test starts the scene through Play, drives it with scripted steps ("wait", "aim",
 * "trigger", "walk", "touch", "key") and then asserts on the object hierarchy, the level
 * controller's state and scores, menu text, the saved ranking file and PlayerPrefs. The static
 * helpers above the tests read that state: they find the player's rig, judge whether it is knocked
 * down, count active objects by name, and read menus. Times in "wait" steps add up within a test,
 * so the timing assertions depend on the sum of the waits before them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// One test a job, played through the example's scene from the start as a player would.
/// </summary>
public class GameJobTests
{
	/// <summary>
	/// The transform of the "camera_vr" object; the tests use it as the player's position and
	/// parent.
	/// </summary>
	static Transform Rig
	{
		get { return Play.Find("camera_vr").transform; }
	}

	static Rigidbody Body
	{
		get { return Rig.GetComponent<Rigidbody>(); }
	}

	/// <summary>
	/// Only fully cleared constraints count as knocked down; any frozen axis counts as standing.
	/// </summary>
	static bool KnockedDown
	{
		get { return Body.constraints == RigidbodyConstraints.None; }
	}

	static int Active(string name)
	{
		// FindObjectsOfType leaves inactive objects out by default, so this counts only active
		// transforms whose name matches exactly, such as "Bullet(Clone)".
		return Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
	}

	static bool Shown(string menu)
	{
		// A menu counts as shown only when its local position is exactly zero; any offset reads as
		// hidden.
		return Play.Find(menu).transform.localPosition == Vector3.zero;
	}

	static string Line(string menu, string line)
	{
		// Reads the TextMesh on a direct child of the menu; a missing child makes Find return null
		// and the call throw.
		return Play.Find(menu).transform.Find(line).GetComponent<TextMesh>().text;
	}

	/// <summary>Plays through every level with one target hit (250) into the end's name entry.</summary>
	static void EndWith250()
	{
		Play.ToLevel(1);
		Play.Do("wait 4.5", "aim target1", "trigger", "wait 0.3");
		// The loop walks into dorito1 to dorito5, ending levels 1 to 5. As the chip test shows,
		// dorito5 ends the last level.
		for (int i = 1; i < 6; i++)
		{
			Play.Do("walk dorito" + i, "wait 0.1");
		}
		Play.Do("wait 2");
		Assert.True(Shown("menuNameEntry"));
	}

	[Fact]
	public void StartFollowsPlaybackType()
	{
		Play.Start(MainController.PlayBackType.VR);
		Assert.True(Play.Find("levelControl").activeSelf);
		Assert.True(Play.Find("camera_vr").activeSelf);
		Assert.False(Play.Find("cinema").activeSelf);
		Play.Start(MainController.PlayBackType.CINEMA);
		Assert.False(Play.Find("camera_vr").activeSelf);
		Assert.True(Play.Find("cinema").activeSelf && Play.Find("camera_cine").activeSelf);
		Assert.False(Play.Find("levelControl").activeSelf);
		Play.Start(MainController.PlayBackType.DEBUG);
		Assert.True(Play.Find("camera_debug").activeSelf);
		Assert.False(Play.Find("levelControl").activeSelf || Play.Find("camera_cine").activeSelf);
	}

	[Fact]
	public void StartMenuCountdownPlaysFirstLevel()
	{
		Play.Start();
		Play.Do("wait 2");
		Assert.True(Shown("menuStart"));
		// Before the countdown starts, the rig is still in the black box.
		Assert.Equal(LevelController.RigState.BLACKBOX, Play.Levels.GetRigState());
		Play.Do("trigger", "wait 0.1");
		Assert.Equal("3", Play.Text("countdown"));
		Play.Do("wait 1");
		Assert.Equal("2", Play.Text("countdown"));
		Assert.False(Shown("menuStart"));
		// Pulls during the countdown are no taps: it runs on.
		Play.Do("wait 1", "trigger", "wait 1.2", "trigger", "wait 3.3");
		Assert.Equal(LevelController.RigState.WORLD, Play.Levels.GetRigState());
		Assert.Equal(0, Play.Levels.GetCurrentLevelIndex());
		// The first level puts the rig exactly on the "start" object.
		Assert.Equal(Play.Find("start").transform.position, Rig.position);
		Assert.False(Play.Find("blackbox").activeSelf || Play.Find("countdown").activeInHierarchy);
	}

	[Fact]
	public void ChipsEndLevelsInOrderAndTheLastEndsInTheBlackBox()
	{
		Play.IntoFirstLevel();
		// Walking into chip i ends level i, so the index is always i + 1 afterwards. For example,
		// dorito0 moves level 0 to 1, and the rig stays in the world.
		for (int i = 0; i < 5; i++)
		{
			Play.Do("walk dorito" + i, "wait 0.1");
			Assert.Equal(i + 1, Play.Levels.GetCurrentLevelIndex());
			Assert.Equal(LevelController.RigState.WORLD, Play.Levels.GetRigState());
		}
		Play.Do("walk dorito5", "wait 2");
		Assert.Equal(LevelController.RigState.BLACKBOX, Play.Levels.GetRigState());
		Assert.Equal(5, Play.Levels.GetCurrentLevelIndex());
		Assert.True(Shown("menuEnd"));
	}

	[Fact]
	public void PointsShowLabelsAndAddUpToTotals()
	{
		Play.ToLevel(1);
		Play.Do("wait 4.5", "aim target1", "trigger", "wait 0.3");
		// One hit on the first target shows "+250". The score counts for the level but is not
		// saved until the level ends.
		Assert.Equal("+250", Play.Text("graphic"));
		Assert.Equal(250, Play.Levels.GetCurrentLevelScore());
		Assert.Equal(0, Play.Levels.GetTotalSavedScore());
		Play.Do("walk dorito1", "wait 0.1");
		// Ending the level with dorito1 moves the 250 into the saved total.
		Assert.Equal(250, Play.Levels.GetTotalSavedScore());
		Assert.Equal(250, Play.Levels.TotalScore());
		Play.Do("wait 5");
		// Five seconds later the label object is gone, so Find gives null.
		Assert.Null(Play.Find("graphic"));
	}

	[Fact]
	public void DeathShowsDeadMenuAndReplayRestartsTheLevel()
	{
		Play.ToLevel(2);
		Play.Do("walk pendulum1", "wait 0.1");
		Assert.True(KnockedDown);
		// The timeline is that 2.5 s after the hit the rig is still in the world, and 5 s after it
		// the rig is in the black box with the dead menu.
		Play.Do("wait 2.5");
		Assert.Equal(LevelController.RigState.WORLD, Play.Levels.GetRigState());
		Play.Do("wait 2.5");
		Assert.Equal(LevelController.RigState.BLACKBOX, Play.Levels.GetRigState());
		Assert.Equal("YOU DIED_", Line("menuDead", "text0"));
		Play.Do("wait 1", "trigger", "wait 6");
		Assert.Equal(LevelController.RigState.WORLD, Play.Levels.GetRigState());
		Assert.Equal(2, Play.Levels.GetCurrentLevelIndex());
		// Replaying restarts level 2 at the "bridge" object, standing, with its score reset to 0.
		Assert.Equal(Play.Find("bridge").transform.position, Rig.position);
		Assert.False(KnockedDown);
		Assert.Equal(0, Play.Levels.GetCurrentLevelScore());
	}

	[Fact]
	public void RankingScoreIsTypedSavedAndPlayAgainReloads()
	{
		EndWith250();
		var levels = Play.Levels;
		// Each key is touched, then confirmed with a trigger pull.
		Play.Do("touch Key_A", "wait 0.1", "trigger", "wait 0.1", "touch Key_B", "wait 0.1", "trigger", "wait 0.1");
		Assert.Equal("AB_", Play.Text("keyboardName"));
		Play.Do("touch Key_ENTER", "wait 0.1", "trigger", "wait 0.1");
		// Single() needs exactly one file in the data folder, so any leftover file fails the test.
		var file = File.ReadAllLines(Directory.GetFiles(Application.persistentDataPath).Single());
		// A ranking line is the score padded to ten digits, a space, then the name.
		Assert.Equal("0000000250 AB", file[0]);
		Assert.Equal("0000000000 EMPTY_", file[1]);
		Play.Do("wait 3.5", "trigger", "wait 0.5");
		// After play again, Levels is a new instance, back at level 0 in the black box.
		Assert.NotSame(levels, Play.Levels);
		Assert.Equal(0, Play.Levels.GetCurrentLevelIndex());
		Assert.Equal(LevelController.RigState.BLACKBOX, Play.Levels.GetRigState());
	}

	[Fact]
	public void BestScoreCountsUpOnTheStartMenu()
	{
		EndWith250();
		Play.Do("touch Key_ENTER", "wait 0.1", "trigger", "wait 3.5", "trigger", "wait 1");
		// The best score shows as eight spaced digits. It starts at zero and has counted up to 250
		// after 5.5 more seconds.
		Assert.Equal("0 0 0 0 0 0 0 0", Play.Text("bestScore"));
		Play.Do("wait 5.5");
		Assert.Equal("0 0 0 0 0 2 5 0", Play.Text("bestScore"));
	}

	[Fact]
	public void GunsDrawFireRechargeAndLeaveSparks()
	{
		Play.ToLevel(2);
		var gun = Play.Find("gun_right").transform;
		Assert.Equal("holsterRight", gun.parent.name);
		Play.Do("touch Holster", "wait 0.4");
		Assert.Same(Play.Find("hand_right").transform.Find("gunPos"), gun.parent);
		int pulses = Play.Right.pulses.Count;
		Play.Do("aim thunder", "trigger", "wait 0.1");
		Assert.Equal(1, Active("Bullet(Clone)"));
		// The shot adds one pulse of 800 to the right controller, at the index just past the count
		// taken before firing.
		Assert.Equal(800, Play.Right.pulses[pulses]);
		Play.Do("trigger", "wait 0.1");
		// A second pull 0.1 s later fires nothing new. After another second, a shot fires again.
		Assert.Equal(1, Active("Bullet(Clone)"));
		Play.Do("wait 0.9", "aim wall", "trigger", "wait 0.1");
		Assert.Equal(2, Active("Bullet(Clone)"));
		Play.Do("wait 0.4");
		// The sparks land within 1.5 units of the wall that was hit.
		Assert.True(Vector3.Distance(Play.Find("GunHitSparks(Clone)").transform.position, Play.Find("wall").transform.position) < 1.5f);
		Play.Do("touch dorito2", "wait 0.1");
		// Ending the level by touching its chip sends the gun back to the holster.
		Assert.Equal("holsterRight", gun.parent.name);
	}

	[Fact]
	public void TargetsPopUpNearAndScoreByHitNumber()
	{
		Play.ToLevel(1);
		var target = Play.Find("target3").transform;
		Assert.Equal(Vector3.zero, target.localScale);
		Play.Do("wait 4.5");
		// The targets start at zero scale and have grown to full scale after 4.5 s.
		Assert.Equal(Vector3.one, target.localScale);
		// A hand leaving the sensor while the player stays hides nothing.
		Play.Do("touch range", "wait 0.5");
		Assert.Equal(Vector3.one, target.localScale);
		Play.Do("touch sensor1", "aim target1", "trigger", "wait 1.1", "aim target2", "trigger", "wait 1.1", "aim target3", "trigger", "wait 0.3");
		// The nth hit scores 250 × n, so three hits give 250 + 500 + 750 = 1500, and the last
		// label reads "+750".
		Assert.Equal(250 + 500 + 750, Play.Levels.GetCurrentLevelScore());
		Assert.Contains("+750", Object.FindObjectsOfType<TextMesh>().Select(t => t.text));
	}

	[Fact]
	public void MonstersSpawnChargePunchAndDieToBullets()
	{
		Play.ToLevel(4);
		Play.Do("touch Holster", "walk sensor4", "wait 0.1");
		var monster = Play.Find("Monster(Clone)");
		Assert.True(monster.activeInHierarchy);
		// The spawned monster sits under the spawner of level 4.
		Assert.Equal("spawner4", monster.transform.parent.name);
		Play.Do("wait 6.5");
		// By 6.5 s the "rock" object has been deactivated.
		Assert.False(Play.Find("rock").activeSelf);
		monster = Play.Find("Monster(Clone)");
		Play.Do("aim Monster(Clone)", "trigger", "wait 0.3");
		Assert.Contains("+1500", Object.FindObjectsOfType<TextMesh>().Select(t => t.text));
		Play.Do("wait 1.5");
		// The monster's punch knocks the player down even after the scoring hit.
		Assert.True(KnockedDown);
		// The dead monster's third material fades to zero alpha, and after another 1.5 s the
		// monster is inactive.
		Assert.Equal(0, monster.GetComponentInChildren<SkinnedMeshRenderer>().materials[2].GetColor("_Color").a);
		Play.Do("wait 1.5");
		Assert.False(monster.activeSelf);
	}

	[Fact]
	public void ShootoutSpawnsOnceGunsAreDrawnForOneRound()
	{
		Play.ToLevel(3);
		Assert.Equal("shootout", Play.Get<AudioSource>("shootoutMusic").clip.name);
		Play.Do("touch Holster", "wait 2.8");
		// The mobile monster appears between 2.8 s and 3.3 s after the guns are drawn.
		Assert.Equal(0, Active("MonsterMobile(Clone)"));
		Play.Do("wait 0.5");
		Assert.Equal(1, Active("MonsterMobile(Clone)"));
		Play.Do("walk spot3", "wait 0.2");
		Assert.True(Play.Get<MonsterSpawner>("spawner3a").playerSpotted && Play.Get<MonsterSpawner>("spawner3b").playerSpotted);
		// Out of the monsters' reach until the 60 s round from the level's start is over.
		Play.Do("walk blackbox", "wait 40");
		// 43.5 s of waits after ToLevel, the flag is still set. At 60.5 s it has been cleared.
		Assert.Equal(1, PlayerPrefs.GetInt("playerSpotted"));
		Play.Do("wait 17");
		Assert.Equal(0, PlayerPrefs.GetInt("playerSpotted"));
	}

	[Fact]
	public void PlatformRidesThePathAndTheEndRisesIntoBloom()
	{
		Play.ToLevel(1);
		Play.Do("wait 2");
		// After 2 s the platform has carried the rig partway along z. At 4.5 s it has arrived at
		// (100, 0, 8).
		Assert.InRange(Rig.position.z, 2f, 6f);
		Play.Do("wait 2.5");
		Assert.Equal(new Vector3(100, 0, 8), Rig.position);
		for (int i = 1; i < 5; i++)
		{
			Play.Do("walk dorito" + i, "wait 0.1");
		}
		Play.Do("wait 1");
		// After chips 1 to 4, the rig rides platform5 upward, and 9.5 s later the bloom is at 20.
		Assert.Same(Play.Find("platform5").transform, Rig.parent);
		Assert.True(Rig.position.y > 0);
		Play.Do("wait 9.5");
		Assert.Equal(20f, Play.Get<Bloom>("eye").bloomIntensity);
	}

	[Fact]
	public void HazardsKnockDownOnlyWhilePlaying()
	{
		Play.IntoFirstLevel();
		// During the first level the bloom sits between 15 and 20.
		Assert.InRange(Play.Get<Bloom>("eye").bloomIntensity, 15f, 20f);
		Play.Do("walk pendulum1", "wait 0.1");
		// On level 0, walking into pendulum1 leaves the player standing. After chips 0 and 1 take
		// the player to level 2, the wall knocks them down.
		Assert.False(KnockedDown);
		Play.Do("walk dorito0", "wait 0.1", "walk dorito1", "wait 0.1", "walk wall", "wait 0.1");
		Assert.True(KnockedDown);
		Play.Do("wait 6", "trigger", "wait 6");
		// After the replay, gravity is back on for the rig, and the fall zone knocks it down
		// again.
		Assert.True(Body.useGravity);
		Play.Do("walk fallzone", "wait 0.1");
		Assert.True(KnockedDown);
	}

	[Fact]
	public void HandPosesDebugHandsAndLevelStepping()
	{
		Play.Start(MainController.PlayBackType.VR, true);
		Play.Do("wait 2", "trigger", "wait 6");
		var hand = Play.Find("hand_right").transform;
		var animator = hand.GetComponentInChildren<Animator>();
		Play.Do("trigger", "wait 0.02");
		// The pointing pose is set 0.02 s after the pull and cleared 0.02 s later.
		Assert.True(animator.GetBool("PointOutBool"));
		Play.Do("wait 0.02");
		Assert.False(animator.GetBool("PointOutBool"));
		Play.Do("touch pendulum1", "wait 0.02");
		Assert.True(animator.GetBool("Extended"));
		Play.Do("touch Holster", "wait 0.02");
		Assert.True(animator.GetBool("HoldingGun"));
		Play.Do("key G", "wait 0.1");
		Assert.Same(Play.Find("handDebug").transform, hand.parent);
		// Key G parents the hand to "handDebug", offset (0.25, -0.4, 0.3) from the head.
		Assert.Equal(Play.Find("head").transform.position + new Vector3(0.25f, -0.4f, 0.3f), hand.position);
		Play.Do("key RightArrow", "wait 0.1");
		// The arrow keys step the level index up and down by one.
		Assert.Equal(1, Play.Levels.GetCurrentLevelIndex());
		Play.Do("key LeftArrow", "wait 0.1");
		Assert.Equal(0, Play.Levels.GetCurrentLevelIndex());
		var start = Rig.position;
		Input.HostPress(KeyCode.W);
		Play.Do("wait 0.5");
		Input.HostRelease(KeyCode.W);
		// Holding W for 0.5 s moves the rig 0.8 to 1.2 units along z, which is about 2 units per
		// second.
		Assert.InRange(Rig.position.z - start.z, 0.8f, 1.2f);
	}

	[Fact]
	public void EscapeQuits()
	{
		Play.Start();
		Play.Do("wait 0.1");
		Assert.False(EngineHost.quitRequested);
		Play.Do("key Escape", "wait 0.1");
		// Escape only sets the host's quit flag.
		Assert.True(EngineHost.quitRequested);
	}
}
