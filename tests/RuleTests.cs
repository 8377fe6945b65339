using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, played through the game's scene or a small scene, related cases together.
/// </summary>
public class RuleTests
{
	/// <summary>The top-ten table: the only file in the test's high-score folder.</summary>
	static string ScoreFile
	{
		get { return Directory.GetFiles(Application.persistentDataPath).Single(); }
	}

	static string[] Rows(params string[] top)
	{
		return top.Concat(Enumerable.Repeat("0000000000 EMPTY_", 10 - top.Length)).Concat(new[] { "" }).ToArray();
	}

	static string MenuText(string menu, string line = "text0")
	{
		return Play.Find(menu).transform.Find(line).GetComponent<TextMesh>().text;
	}

	static void ShootRange()
	{
		Play.Do("wait 4.5");
		for (int i = 1; i <= 3; i++) Play.Do("aim target" + i, "trigger", "wait 1.1");
	}

	static void TakeChipsToEnd()
	{
		for (int i = Play.Levels.GetCurrentLevelIndex(); i < 6; i++) Play.Do("walk dorito" + i, "wait 0.1");
		Play.Do("wait 3");
	}

	[Fact]
	public void HighScoreTableRanksSortsAndSavesNames()
	{
		Play.Start();
		Assert.Equal(Rows(), File.ReadAllText(ScoreFile).Split("\r\n"));
		Assert.Equal("EMPTY__", Play.Text("name9"));
		Assert.Equal("000000000", Play.Text("score9"));
		// A trigger before the menu's delay is no tap.
		Play.Do("wait 0.8", "trigger", "wait 0.5");
		Assert.False(Play.Find("countdown").activeSelf);
		Play.Do("trigger", "wait 6");
		// A total of 0 ties the tenth row: no name entry; the last level ends in the black box.
		TakeChipsToEnd();
		Assert.Equal(5, Play.Levels.GetCurrentLevelIndex());
		Assert.Equal(LevelController.RigState.BLACKBOX, Play.Levels.GetRigState());
		Assert.Equal("GAME OVER_", MenuText("menuEnd"));
		Assert.False(Play.Find("keyboardName").activeSelf);
		Play.Get<WriteScore>("blackbox").ProcessScores(0);
		Assert.False(Play.Find("keyboardName").activeSelf);
		Assert.Equal(Rows(), File.ReadAllText(ScoreFile).Split("\r\n"));

		// Play again reads the table saved before.
		File.WriteAllText(ScoreFile, string.Join("\r\n", Rows("0000005000 ANNA", "0000002000 BO", "0000001000 CY")));
		Play.Do("trigger", "wait 0.1");
		Assert.Equal("ANNA_", Play.Text("name0"));
		Assert.Equal("000002000", Play.Text("score1"));
		Play.Do("wait 2", "trigger", "wait 6", "walk dorito0", "wait 0.1");
		ShootRange();
		TakeChipsToEnd();
		Assert.Equal("NEW HIGHSCORE_", MenuText("menuNameEntry"));
		Assert.Equal("_", Play.Text("name2"));
		Assert.Equal("000001500", Play.Text("score2"));
		Assert.Equal("CY_", Play.Text("name3"));

		// Ten letters give nine; backspace takes the last. Taps over a second apart never count as menu taps.
		foreach (var key in "ABCDEFGHIJ".Select(c => c.ToString()).Concat(new[] { "BACK", "Z", "ENTER" }))
		{
			Play.Do("touch Key_" + key, "wait 1.1", "trigger", "wait 0.1");
			Assert.False(Play.Find("countdown").activeSelf);
		}
		Assert.Equal("ABCDEFGHZ_", Play.Text("name2"));
		Assert.Equal(Rows("0000005000 ANNA", "0000002000 BO", "0000001500 ABCDEFGHZ", "0000001000 CY"), File.ReadAllText(ScoreFile).Split("\r\n"));
		Assert.Equal(LevelController.RigState.BLACKBOX, Play.Levels.GetRigState());
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void DeathWipesOnlyTheCurrentLevelsScore()
	{
		Play.ToLevel(1);
		ShootRange();
		Play.Do("walk dorito1", "wait 0.1", "walk dorito2", "wait 0.1", "walk spot3", "touch Holster", "wait 3.4", "aim eyes", "trigger", "wait 0.5");
		Assert.Equal(3, Play.Levels.GetCurrentLevelIndex());
		Assert.Equal(1500, Play.Levels.GetCurrentLevelScore());
		Assert.Equal(3000, Play.Levels.TotalScore());
		Assert.Equal(1500, Play.Levels.GetTotalSavedScore());
		// Another monster punches the player.
		Play.Do("wait 17");
		Assert.Equal(LevelController.RigState.BLACKBOX, Play.Levels.GetRigState());
		Assert.Equal("YOU DIED_", MenuText("menuDead"));
		Assert.Equal(0, Play.Levels.GetCurrentLevelScore());
		Assert.Equal(1500, Play.Levels.TotalScore());
		Assert.Equal("1500", Play.Find("hud").transform.Find("score").GetComponent<TextMesh>().text);
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void ScoreTextSpacesDigitsAndPadsToEight()
	{
		Play.Fresh();
		var g = SmallSceneJobTests.Make("score");
		var text = g.AddComponent<MenuScoreText>();
		var audio = g.AddComponent<AudioSource>();
		audio.clip = AudioClip.Create("count", 88200, 1, 44100, false);
		g.SetActive(true);
		var mesh = g.GetComponent<TextMesh>();
		text.SetScore(1234);
		Assert.Equal("0 0 0 0 1 2 3 4", mesh.text);
		text.SetScore(123456789);
		Assert.Equal("1 2 3 4 5 6 7 8 9", mesh.text);
		text.addzeroes = false;
		text.SetScore(0);
		Assert.Equal("0", mesh.text);
		text.AnimateTo(1000, 0.5f, 1);
		EngineHost.Run(0.4f);
		Assert.Equal("0", mesh.text);
		Assert.False(audio.isPlaying);
		EngineHost.Run(1.2f);
		Assert.True(audio.isPlaying);
		Assert.Equal("1 0 0 0", mesh.text);
		// A score set, or a new count, ends the count still running.
		text.AnimateTo(5000);
		EngineHost.Run(0.5f);
		text.SetScore(7);
		EngineHost.Run(1);
		Assert.Equal("7", mesh.text);
		text.AnimateTo(5000);
		EngineHost.Run(0.5f);
		text.AnimateTo(10, 0, 0.1f);
		EngineHost.Run(1);
		Assert.Equal("1 0", mesh.text);
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void MonsterSpotsChargesAttacksAndDiesOnce()
	{
		Play.IntoFirstLevel();
		var monster = Play.Get<ObjectPool>("spawner3a").GetPooledObject();
		var animator = monster.GetComponent<Animator>();
		monster.transform.parent = null;
		monster.transform.position = new Vector3(0, 0, 8);
		monster.SetActive(true);
		// Facing away, then facing the player from beyond minSpotDist: not seen.
		Play.Do("wait 1");
		monster.transform.position = new Vector3(0, 0, 12);
		monster.transform.rotation = Quaternion.Euler(0, 180, 0);
		Play.Do("wait 1");
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("idle"));
		Assert.Equal(12, monster.transform.position.z, 3);
		monster.transform.position = new Vector3(0, 0, 8);
		Play.Do("wait 0.1");
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("run"));
		Play.Do("wait 0.5");
		Assert.InRange(monster.transform.position.z, 2, 7.9f);
		Play.Do("wait 1.5");
		Assert.InRange(monster.transform.position.z, 1.5f, 2);
		var info = animator.GetCurrentAnimatorStateInfo(0);
		Assert.True(info.IsName("attack") || info.IsName("attack2"));
		// Two bullets in one frame: one death, 1500 once.
		var bullet = Play.Get<Gun>("gun_left").bullet;
		for (int i = 0; i < 2; i++) Object.Instantiate(bullet, monster.transform.position + Vector3.up, Quaternion.identity);
		Play.Do("wait 0.1");
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("die"));
		Assert.Equal(1500, Play.Levels.GetCurrentLevelScore());
		Play.Do("wait 3");
		Assert.False(monster.activeSelf);
		// Shot before it saw the player, a monster that turns to the player while dying stays dying.
		var second = Play.Get<ObjectPool>("spawner3b").GetPooledObject();
		second.transform.parent = null;
		second.transform.position = new Vector3(0, 0, 8);
		second.SetActive(true);
		Play.Do("wait 0.1");
		Object.Instantiate(bullet, second.transform.position + Vector3.up, Quaternion.identity);
		Play.Do("wait 0.1");
		second.transform.rotation = Quaternion.Euler(0, 180, 0);
		Play.Do("wait 0.5");
		Assert.True(second.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("die"));
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void TargetsShowOncePerRoundAndPointsRiseWithEachHit()
	{
		Play.Start(MainController.PlayBackType.VR, true);
		Play.Do("wait 2", "trigger", "wait 6", "key RightArrow", "wait 0.1");
		ShootRange();
		Assert.Equal(1500, Play.Levels.GetCurrentLevelScore());
		var target = Play.Find("target1").transform;
		// Leaving and coming back in the same round shows nothing.
		Play.Do("walk range", "wait 1", "walk sensor1", "wait 1");
		Assert.Equal(Vector3.zero, target.localScale);
		// Replaying the level resets the sensor: targets show, and the count starts again at 250.
		Play.Do("key LeftArrow", "wait 0.1", "key RightArrow", "wait 0.1", "wait 4.5", "aim target2", "trigger", "wait 1.1");
		Assert.NotEqual(Vector3.zero, target.localScale);
		Assert.Equal(1750, Play.Levels.GetCurrentLevelScore());
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void PoolGrowsOnlyWhenAllowedAndPatrolSkipsTheRouteItself()
	{
		Play.Fresh();
		var prefab = EngineHost.CreatePrefab("thing");
		var pools = new ObjectPool[2];
		for (int i = 0; i < 2; i++)
		{
			pools[i] = SmallSceneJobTests.Make("pool" + i).AddComponent<ObjectPool>();
			pools[i].pooledObject = prefab;
			pools[i].pooledAmount = 2;
			pools[i].willGrow = i == 0;
			pools[i].gameObject.SetActive(true);
			pools[i].GetPooledObject().SetActive(true);
			pools[i].GetPooledObject().SetActive(true);
		}
		var grown = pools[0].GetPooledObject();
		Assert.True(grown.activeInHierarchy);
		Assert.Null(grown.transform.parent);
		Assert.Equal(3, pools[0].GetActiveInHierarchy().Count);
		Assert.Null(pools[1].GetPooledObject());

		var route = SmallSceneJobTests.Make("route");
		for (int i = 0; i < 3; i++) SmallSceneJobTests.Make("w" + i, route.transform).SetActive(true);
		var waypoints = route.AddComponent<WaypointSystem>();
		route.SetActive(true);
		Assert.Equal(new[] { 2, 3, 1 }, new[] { 1, 2, 3 }.Select(waypoints.GetNextIndex));
		Assert.Same(route.transform.Find("w0"), waypoints.GetIndexed(1));
		Assert.DoesNotContain(route.transform, Enumerable.Range(0, 20).Select(i => waypoints.GetNext(null)));
		// Current is already the closest to the target: it stays.
		Assert.Same(route.transform.Find("w1"), waypoints.GetNext(route.transform.Find("w1"), route.transform.Find("w1")));
		Assert.Empty(EngineHost.loggedErrors);
	}

	[Fact]
	public void ShootoutSpawnsOnlyWhileItsRoundPlays()
	{
		Play.ToLevel(3);
		Play.Do("touch Holster", "walk spot3", "wait 12");
		Assert.Equal(LevelController.RigState.BLACKBOX, Play.Levels.GetRigState());
		// The hand still rests in the holster, so the guns are drawn again after the round stopped.
		Play.Do("wait 10");
		Assert.Empty(Object.FindObjectsOfType<MonsterBrain>());
		// A replay starts unspotted, and a new sighting is relayed again.
		Play.Do("trigger", "wait 9");
		var monsters = Object.FindObjectsOfType<MonsterBrain>();
		Assert.NotEmpty(monsters);
		Assert.DoesNotContain(monsters, m => m.playerSpotted);
		Assert.False(Play.Get<MonsterSpawner>("spawner3a").playerSpotted);
		Play.Do("walk spot3", "wait 1");
		Assert.True(Play.Get<MonsterSpawner>("spawner3a").playerSpotted);
	}
}
