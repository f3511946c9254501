/*
 * Registers the game's four scene builders with Engine and builds each scene's objects in code,
 * wiring them to one shared set of prefabs. Setup must run before any scene loads. It creates the
 * Prefabs and adds Boot, Game, Menu and Arena to Engine.Scenes in the order of the summary's
 * numbering. Boot creates the managers object and forwards to scene 2, the menu. Game and Menu
 * share SceneWithCamera, which gives each scene a SceneHandler with its GameState and a camera;
 * Arena only configures the random map manager by field name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIButton = UnityEngine.UI.Button;

/// <summary>The host's part: layers, prefabs and the scenes of the build settings (0 boot, 1 game, 2 menu, 3 arena).</summary>
public static class GameScenes
{
	public static Prefabs prefabs;

	public static void Setup()
	{
		// Projectiles are created on the ProjectileSpawn layer (see Prefabs.BuildCat), so this
		// keeps new shots from colliding with any object on the Player layer.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("ProjectileSpawn"), LayerMask.NameToLayer("Player"));
		// Prefabs must exist before any scene builder runs, since every builder reads its fields.
		prefabs = new Prefabs();
		Engine.Scenes.Add(Boot);
		Engine.Scenes.Add(Game);
		Engine.Scenes.Add(Menu);
		Engine.Scenes.Add(Arena);
	}

	/// <summary>
	/// With no parent the object stays a scene root, and x and y are world coordinates.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0) => Prefabs.Make(name, parent, x, y);

	static void Boot()
	{
		var managers = Make("Managers");
		managers.AddComponent<PersistentObject>();
		Engine.SetField(managers.AddComponent<GameManager>(), "kodDotPrefab", prefabs.kodDot);
		var gui = managers.AddComponent<GUIManager>();
		gui.playerBar = prefabs.playerBar;
		Engine.SetField(gui, "gameOverPanelPrfb", prefabs.gameOverPanel);
		Engine.SetField(gui, "GamePausePanelPrfb", prefabs.pausePanel);
		Engine.SetField(gui, "countDownTextPrefab", prefabs.countdown);
		Engine.SetField(gui, "gameText", prefabs.gameText);
		Engine.SetField(gui, "gameModeText", prefabs.modeText);
		Engine.SetField(gui, "gameTimePrefab", prefabs.gameTime);
		managers.AddComponent<PlayerManager>().playerPrefab = prefabs.player;
		// Boot ends by pointing at scene 2, the menu; Program steps a second frame so that this
		// switch happens.
		Make("ForwardScene").AddComponent<ForwardScene>().forwardSceneId = 2;
	}

	/// <summary>
	/// Used by Game and Menu: a SceneHandler told its state, and a camera 10 units in front of the
	/// z = 0 plane with orthographic size 13, which the handler keeps as currentCamera.
	/// </summary>
	static Camera SceneWithCamera(GameState state)
	{
		var handler = Make("Scene").AddComponent<SceneHandler>();
		Engine.SetField(handler, "state", state);
		var camera = Make("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		camera.orthographicSize = 13;
		handler.currentCamera = camera;
		// Program's select and click commands go through EventSystem.current, so each scene with
		// buttons needs one.
		Make("EventSystem").AddComponent<EventSystem>();
		return camera;
	}

	static void Game()
	{
		SceneWithCamera(GameState.INGAME).gameObject.AddComponent<CameraController>();
		// As in the menu, the player HUD bars need this Panel under the Canvas.
		Make("Panel", Make("Canvas").transform);
		Make("SpawnManager").AddComponent<SpawnManager>().playerPrefab = prefabs.cat;
		Make("PowerupSpawnManager").AddComponent<PowerupSpawnManager>();
		Make("ScoreUI").AddComponent<ScoreUI>();
	}

	static void Menu()
	{
		SceneWithCamera(GameState.MENU);
		var canvas = Make("Canvas");
		// joining is open in the menu too: the HUD bars need the Panel
		Make("Panel", canvas.transform);
		// names and types are parallel arrays: icon i gets names[i] and types[i].
		string[] names = { "Deathmatch", "TimeLimit", "KingOfTheDot" };
		GameType[] types = { GameType.DEATHMATCH, GameType.TIMELIMIT, GameType.KINGOFTHEDOT };
		for (int i = 0; i < names.Length; i++)
		{
			// Icons stack down the canvas: i = 0, 1, 2 gives y = 200, 100, 0, and Exit sits below
			// them at -100.
			var icon = Make(names[i], canvas.transform, 0, 200 - 100 * i).AddComponent<GameArenaIcon>();
			Engine.SetField(icon, "gameType", types[i]);
			// Every mode loads scene 3, the arena.
			Engine.SetField(icon, "arenaID", 3);
			icon.spriteSelected = icon.gameObject;
			icon.gameObject.AddComponent<Image>();
			icon.gameObject.AddComponent<UIButton>().onClick.AddListener(icon.loadScene);
		}
		var exit = Make("Exit", canvas.transform, 0, -100);
		exit.AddComponent<Image>();
		// The SwitchScene component is created inline, and its ExitGame becomes the click handler.
		exit.AddComponent<UIButton>().onClick.AddListener(exit.AddComponent<SwitchScene>().ExitGame);
	}

	static void Arena()
	{
		var map = Make("RandomMapManager").AddComponent<RandomMapManager>();
		Engine.SetField(map, "emptyTile", prefabs.emptyTile);
		// bigTileRight is not in this list; Prefabs reaches it only through
		// bigTileLeft.NeighborRight.
		Engine.SetField(map, "tileCollection", new System.Collections.Generic.List<TileDefinition> { prefabs.spawnTile, prefabs.trapTile, prefabs.teleporterTile, prefabs.bigTileLeft });
		Engine.SetField(map, "arenaBorderPrefab", prefabs.arenaBorder);
		Engine.SetField(map, "backgroundPrefab", prefabs.background);
		Engine.SetField(map, "backgroundFillPrefab", prefabs.backgroundFill);
		Engine.SetField(map, "allowedPowerups", prefabs.powerups);
	}
}
