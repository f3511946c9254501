/*
 * End-to-end tests drive the game through its menu, arena, lobby and match flow, and check the
 * scene objects, manager state and UI text after each step. Each test starts from Boot, StartArena
 * or StartMatch. It then acts through button names or direct calls on the managers and advances
 * the game with Run before asserting. Private fields such as the spawn list and the time or score
 * limits are read or overwritten so that checks and endings stay short and predictable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
	[Fact]
	public void MenuButtonLoadsTheGameSceneAndTheArena()
	{
		Boot();
		Assert.Equal(GameState.MENU, GameManager.Get().GetState());
		Click("TimeLimit");
		Run(3);
		// Once the TimeLimit scene has loaded, the menu button it was started from no longer
		// exists.
		Assert.Null(GameObject.Find("TimeLimit"));
		Assert.Equal(GameState.INGAME, GameManager.Get().GetState());
		Assert.Equal(GameType.TIMELIMIT, GameManager.Get().GetGame().gameType);
		Assert.NotNull(GameObject.Find("ArenaBorder"));
		Assert.NotNull(GameObject.Find("Managers"));
	}

	[Fact]
	public void ArenaHasSixTilesWallsOnlyOnItsOuterEdgesAndTimersOverTheTraps()
	{
		StartArena();
		var map = GameObject.Find("RandomMapManager");
		var tiles = map.GetComponentsInChildren<TileDefinition>();
		Assert.Equal(6, tiles.Length);
		int walls = 0;
		foreach (var t in map.GetComponentsInChildren<Transform>())
		{
			if (t.name != "Wall")
				continue;
			walls++;
			// Each wall must sit on the border, where |x| is 15 or |y| is 10 within 0.01. For
			// example, (15, 3) passes on x and (2, -10) passes on y.
			Assert.True(Mathf.Abs(Mathf.Abs(t.position.x) - 15) < 0.01f || Mathf.Abs(Mathf.Abs(t.position.y) - 10) < 0.01f, t.position.ToString());
		}
		Assert.Equal(20, walls);
		var markers = Field<System.Collections.Generic.List<SpawnMarkerBehavior>>(SpawnManager.Get(), "spawnPositions");
		Assert.True(markers.Count >= 3);
		Assert.All(markers, m => Assert.True(m.gameObject.activeInHierarchy && m.transform.parent.parent == map.transform || m.transform.parent.parent.parent == map.transform));
		int free = 0, timed = 0;
		foreach (var tile in tiles)
			free += tile.freeTriggerables.Count;
		foreach (var timer in map.GetComponentsInChildren<Timer>())
			timed += timer.triggerables.Count;
		// Every free triggerable must be listed by exactly two timers. So three free entries
		// across the tiles require six timer entries.
		Assert.Equal(2 * free, timed);
		Assert.NotNull(GameObject.Find("CrateLeft(Clone)  !replace"));
		Assert.NotEmpty(GameObject.Find("BackgroundFiller").GetComponentsInChildren<SpriteRenderer>());
		// a filler whose jitter throws a star out of its area leaves no star behind there
		var filler = Object.Instantiate(GameObject.Find("BackgroundFiller")).GetComponent<AreaFiller>();
		filler.randomize = 1;
		// Rect takes a position and a size, so this area covers 1 to 7 on both axes.
		var area = new Rect(new Vector2(1, 1), new Vector2(6, 6));
		filler.SetFillRect(area);
		// The filler's own root transform is exempt, and every star left under it must lie inside
		// the area.
		Assert.All(filler.GetComponentsInChildren<Transform>(), t => Assert.True(t == filler.transform || area.Contains(t.position)));
	}

	[Fact]
	public void PlayersJoinAndLeaveThenTheCountdownStartsTheMatchAndClosesJoining()
	{
		StartArena();
		Press("buttonStartP1");
		Press("buttonStartP2");
		Press("buttonStartP3");
		// Player 3 joins and then backs out, which leaves two players.
		Press("buttonBackP3");
		Run(1);
		Assert.Equal(2, PlayerManager.Get().GetPlayers().Count);
		Assert.Equal("Press Start To Join", GameObject.Find("GameText(Clone)").GetComponent<Text>().text);
		// One step after joining, the countdown reads 5, and 250 steps later the match has begun.
		Assert.Equal("5", GameObject.Find("Countdown(Clone)").GetComponent<Text>().text);
		Assert.False(GameManager.Get().GetGame().gameStarted);
		Run(250);
		Assert.True(GameManager.Get().GetGame().gameStarted);
		Assert.True(PlayerManager.Get().PlayersAllowedToMove());
		Assert.Null(GameObject.Find("GameText(Clone)"));
		// Once the match has started, a new Start press adds no one.
		Press("buttonStartP3");
		Assert.Equal(2, PlayerManager.Get().GetPlayers().Count);
	}

	[Fact]
	public void CatsSpawnAtMarkersWithOwnColoursAndBarsAndRespawnAfterTheModesTime()
	{
		StartMatch();
		Assert.NotEqual(Cat(1).transform.position, Cat(2).transform.position);
		foreach (int n in new[] { 1, 2 })
			Assert.Contains(Object.FindObjectsOfType<SpawnMarkerBehavior>(), m => m.transform.position == Cat(n).transform.position);
		Assert.NotEqual(Player(1).color, Player(2).color);
		var panel = GameObject.Find("Panel").transform;
		Assert.Equal(2, panel.childCount);
		// The first HUD bar belongs to player 1 and takes that player's colour.
		Assert.Equal(Player(1).color, panel.GetChild(0).GetComponent<Image>().color);
		SpawnManager.Get().DespawnCat(1);
		// The respawn has to land between 145 and 155 steps after the despawn. It is still absent
		// after the first 145 steps and back after 10 more.
		Run(145);
		Assert.Null(Cat(1));
		Run(10);
		Assert.NotNull(Cat(1));
	}

	[Fact]
	public void DeathmatchEndsAtFiveKillsWithTheWinnerAndPlayAgainReturnsToTheMenu()
	{
		StartMatch();
		for (int i = 0; i < 5; i++)
			Player(1).IncreaseKills();
		Run(2);
		Assert.Equal("Winner: Player 1", GameObject.Find("WinnerText").GetComponent<Text>().text);
		Assert.Equal("5", GameObject.Find("Panel").transform.GetChild(0).Find("Score").GetComponent<Text>().text);
		// The scoreboard labels list players in join order with their kill counts.
		Assert.Equal(new[] { "Player 1: 5", "Player 2: 0" }, GUILayout.Labels);
		Assert.Equal(GameState.GAMEOVER, GameManager.Get().GetState());
		Assert.False(PlayerManager.Get().PlayersAllowedToMove());
		Click("PlayAgainButton");
		Run(3);
		Assert.Equal(GameState.MENU, GameManager.Get().GetState());
		Assert.NotNull(GameObject.Find("Deathmatch"));
		Assert.Null(GameObject.Find("Player 1"));
	}

	[Fact]
	public void TimeLimitShowsThePulsingTimeAndEndsInATieOnEqualKills()
	{
		StartMatch("TimeLimit");
		// The limit is set to 10.5 so the display starts at "10 " and shows "09 " 30 steps later.
		// Each shown value carries a trailing space.
		Engine.SetField(GameManager.Get().GetGame(), "timeLimit", 10.5f);
		Run(2);
		var time = GameObject.Find("GameTime(Clone)").GetComponent<Text>();
		Assert.Equal("10 ", time.text);
		Run(30);
		Assert.Equal("09 ", time.text);
		Assert.NotEqual(50, time.fontSize);
		Player(1).IncreaseKills();
		Player(2).IncreaseKills();
		// With 500 more steps the time runs out at 1 kill each, so the result is a tie.
		Run(500);
		Assert.Equal("Tie!", GameObject.Find("WinnerText").GetComponent<Text>().text);
	}

	[Fact]
	public void KingOfTheDotScoresTheCatAloneInTheDot()
	{
		StartMatch("KingOfTheDot");
		var dot = Object.FindObjectsOfType<KODDot>()[0].transform;
		// Cat 2 is parked far from the dot so that cat 1 is alone in it.
		Cat(2).transform.position = new Vector3(14, -9);
		for (int i = 0; i < 20; i++)
		{
			// Cat 1 is put back on the dot every step, so it stays there even if movement pushes
			// it away.
			Cat(1).transform.position = dot.position;
			Run(1);
		}
		Assert.True(GameManager.Get().GetGame().GetScore(1) > 1);
		Assert.Equal(0, GameManager.Get().GetGame().GetScore(2));
		// Player 1's score is already above 1, so lowering the target to 1 ends the match on the
		// next step.
		Engine.SetField(GameManager.Get().GetGame(), "scoreToWin", 1f);
		Run(1);
		Assert.Equal("Winner: Player 1", GameObject.Find("WinnerText").GetComponent<Text>().text);
	}

	[Fact]
	public void StartPausesTheGameAndTheResumeButtonGoesOn()
	{
		StartMatch();
		Press("buttonStartP1");
		Run(1);
		Assert.Equal(0, Time.timeScale);
		Assert.Same(GameObject.Find("ResumeButton"), EventSystem.current.currentSelectedGameObject);
		Assert.Equal(Color.grey, GameObject.Find("ResumeButton").GetComponent<Image>().color);
		var position = Cat(1).transform.position;
		// While the time scale is 0, held movement input must not move the cat. After resuming,
		// the same input does move it.
		Input.SetAxis("moveHorizontalP1", 1);
		Run(10);
		Assert.Equal(position, Cat(1).transform.position);
		Click("ResumeButton");
		Run(10);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PausePanel(Clone)"));
		Assert.NotEqual(position, Cat(1).transform.position);
	}

	[Fact]
	public void PlayerJoiningInTheMenuGetsAHudBar()
	{
		Boot();
		Press("buttonStartP1");
		Run(1);
		Assert.Equal(1, GameObject.Find("Panel").transform.childCount);
	}

	[Fact]
	public void MenuHighlightsTheSelectionAndExitQuits()
	{
		Boot();
		EventSystem.current.SetSelectedGameObject(GameObject.Find("KingOfTheDot"));
		Run(1);
		Assert.Equal(Color.grey, GameObject.Find("KingOfTheDot").GetComponent<Image>().color);
		Assert.Equal(Color.white, GameObject.Find("Deathmatch").GetComponent<Image>().color);
		// With its selected sprite removed, the unselected icon must still update without logging
		// errors.
		GameObject.Find("Deathmatch").GetComponent<GameArenaIcon>().spriteSelected = null;
		Run(1);
		Assert.Equal(0, Engine.Errors);
		bool quit = false;
		System.Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		Click("Exit");
		// The handler is detached right after the click so it does not stay on the static quitting
		// event.
		Application.quitting -= onQuit;
		Assert.True(quit);
	}

	[Fact]
	public void CameraFollowsAndZoomsToTheCatsAndPowerupsSpin()
	{
		StartMatch();
		var camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		// The cats stand at x 6 and 11, so the camera should settle at their midpoint, 8.5, to one
		// decimal place.
		Place(new Vector2(6, 0), new Vector2(11, 0));
		Run(100);
		Assert.Equal(8.5f, camera.transform.position.x, 1);
		Assert.Equal(13, camera.orthographicSize);
		// Cats in opposite corners, 28 by 24 units apart, must zoom the camera out past size 14.
		Place(new Vector2(-14, -12), new Vector2(14, 12));
		Run(100);
		Assert.True(camera.orthographicSize > 14);
		var powerup = Object.FindObjectsOfType<Powerup>()[0].transform;
		float angle = powerup.rotation.eulerAngles.z;
		Run(1);
		// The powerup's z rotation must change within a single step.
		Assert.NotEqual(angle, powerup.rotation.eulerAngles.z);
	}
}
