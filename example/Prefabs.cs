/*
 * Builds each template object that the scenes and managers copy, once, as a child of one holder
 * that is inactive and kept across scene loads. The constructor runs in a fixed order: puff comes
 * first because later builders hand it out as a delete and death animation, then BuildCat, BuildUI
 * and BuildArena. Inside BuildArena, the tiles reference spawnMarker, lazerWall, crateLeft and
 * crateBack, which are built earlier in the same method. Make, Sprite, Box and Tile are the small
 * builders everything goes through. Art returns a new, empty asset that carries only a name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIButton = UnityEngine.UI.Button;

/// <summary>The prefabs of the project, built once under an inactive holder that survives scene loads.</summary>
public class Prefabs
{
	public Player player;
	public PlayerController cat;
	public GameObject projectile, linkProjectile, puff, wave, kodDot;
	public GameObject playerBar, gameOverPanel, pausePanel, countdown, gameText, modeText, gameTime;
	public GameObject spawnMarker, lazerWall, crateLeft, crateBack, background, backgroundFill, arenaBorder;
	public TileDefinition emptyTile, spawnTile, trapTile, teleporterTile, bigTileLeft, bigTileRight;
	/// <summary>
	/// Filled in BuildUI with one component per powerup type; GameScenes hands this list to the map
	/// manager as allowedPowerups.
	/// </summary>
	public List<Powerup> powerups = new List<Powerup>();

	/// <summary>
	/// The inactive root that every template hangs under; the one-argument Make parents to it.
	/// </summary>
	Transform holder;

	public Prefabs()
	{
		var holderObject = new GameObject("Prefabs");
		// Set inactive before any template is attached, so no template is ever active in the
		// hierarchy.
		holderObject.SetActive(false);
		// Kept across scene loads because scene builders read the prefab fields whenever a scene
		// loads.
		Object.DontDestroyOnLoad(holderObject);
		holder = holderObject.transform;

		// Made first: BuildCat assigns it as both projectiles' deleteAnimation and as the cat's
		// death animation and remains.
		puff = Make("Puff");
		Sprite(puff);
		BuildCat();
		BuildUI();
		BuildArena();
	}

	/// <summary>
	/// worldPositionStays is false, so x and y are local to parent; with a null parent the object
	/// stays a root.
	/// </summary>
	public static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	GameObject Make(string name) => Make(name, holder);

	/// <summary>
	/// The sprite asset takes the object's name, so Program's Describe shows which sprite an object
	/// carries.
	/// </summary>
	public static SpriteRenderer Sprite(GameObject go)
	{
		var renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = Art<Sprite>(go.name);
		return renderer;
	}

	// a blank placeholder for missing art
	public static T Art<T>(string name) where T : Object, new() => new T { name = name };

	/// <summary>
	/// A square collider with sides of length size; a trigger collider reports overlaps instead of
	/// blocking.
	/// </summary>
	public static BoxCollider2D Box(GameObject go, float size, bool trigger)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(size, size);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The projectile, link projectile and wave must exist before the cat's abilities are given
	/// them, so the Cat is built after them.
	/// </summary>
	void BuildCat()
	{
		var playerObject = Make("Player");
		player = playerObject.AddComponent<Player>();

		projectile = Make("Projectile");
		// This layer is the one that GameScenes.Setup stops from colliding with the Player layer.
		projectile.tag = "projectile";
		projectile.layer = LayerMask.NameToLayer("ProjectileSpawn");
		Sprite(projectile);
		projectile.AddComponent<TrailRenderer>();
		projectile.AddComponent<Rigidbody2D>();
		Box(projectile, 0.5f, false);
		projectile.AddComponent<Projectile>().deleteAnimation = puff;
		var layerSwitch = Make("LayerSwitch", projectile.transform);
		Box(layerSwitch, 0.5f, true);
		layerSwitch.AddComponent<ProjectileLayerSwitcher>();

		linkProjectile = Make("LinkProjectile");
		Sprite(linkProjectile);
		linkProjectile.AddComponent<TrailRenderer>();
		linkProjectile.AddComponent<Rigidbody2D>();
		// Unlike the ordinary projectile, the link projectile's only collider is a trigger.
		Box(linkProjectile, 0.5f, true);
		linkProjectile.AddComponent<Projectile>().deleteAnimation = puff;
		var link = linkProjectile.AddComponent<LinkProjectile>();
		link.linkChainMaterial = Art<Material>("LinkChain");
		link.linkChainTexture = Art<Texture>("LinkChain");

		wave = Make("Wave");
		Sprite(wave);
		wave.AddComponent<Push>();
		wave.AddComponent<Wave>();
		wave.AddComponent<Rigidbody2D>();
		Box(wave, 2, true);

		var catObject = Make("Cat");
		catObject.tag = "player";
		catObject.layer = LayerMask.NameToLayer("Player");
		Sprite(catObject);
		cat = catObject.AddComponent<PlayerController>();
		var character = catObject.AddComponent<PlayerCharacter>();
		Engine.SetField(character, "maxSpeed", 10f);
		// AimAid is a child, so it moves and turns with the cat.
		character.aimAid = Make("AimAid", catObject.transform);
		Sprite(character.aimAid);
		character.deathAnimationPrefab = puff;
		character.deathRemainsPrefab = puff;
		catObject.AddComponent<AudioSource>();
		// AudioPlayOneShot.play looks up an AudioSource on its own object, so the AudioSource
		// added just before is required; ShootAbility receives this component.
		var sound = catObject.AddComponent<AudioPlayOneShot>();
		sound.clip = Art<AudioClip>("Shot");
		var shoot = catObject.AddComponent<ShootAbility>();
		shoot.projectilePrefab = projectile;
		shoot.audioComponent = sound;
		catObject.AddComponent<LinkAbility>().projectilePrefab = linkProjectile;
		catObject.AddComponent<PushAbility>().wavePrefab = wave;
		catObject.AddComponent<Rigidbody2D>();
		Box(catObject, 1, false);
		catObject.AddComponent<Animator>();
		// A 4-unit trigger around the cat's 1-unit body.
		var pushRange = Make("PushRange", catObject.transform);
		Box(pushRange, 4, true);
		pushRange.AddComponent<PushRangeHandler>();

		kodDot = Make("KODDot");
		kodDot.AddComponent<Rigidbody2D>();
		// Sprite returns the SpriteRenderer, which becomes the KODDot's kingZone.
		Engine.SetField(kodDot.AddComponent<KODDot>(), "kingZone", Sprite(kodDot));
	}

	void BuildUI()
	{
		playerBar = Make("PlayerBar");
		playerBar.AddComponent<Image>();
		var ui = playerBar.AddComponent<PlayerUI>();
		// PlayerUI's four fields point at these children; its Update writes the score and the fill
		// amounts into them.
		ui.scoreText = Make("Score", playerBar.transform).AddComponent<Text>();
		ui.shootCooldown = Make("ShootCD", playerBar.transform).AddComponent<Image>();
		ui.linkCooldown = Make("LinkCD", playerBar.transform).AddComponent<Image>();
		ui.pushCooldown = Make("PushCD", playerBar.transform).AddComponent<Image>();

		gameOverPanel = Make("GameOverPanel");
		gameOverPanel.AddComponent<Image>();
		Make("WinnerText", gameOverPanel.transform).AddComponent<Text>();
		var playAgain = Make("PlayAgainButton", gameOverPanel.transform);
		playAgain.AddComponent<Image>();
		var toMenu = playAgain.AddComponent<SwitchScene>();
		// The play-again button goes to scene 2, the menu, not back to the arena.
		toMenu.sceneID = 2;
		playAgain.AddComponent<UIButton>().onClick.AddListener(toMenu.OnPlayerClick);

		pausePanel = Make("PausePanel");
		pausePanel.AddComponent<Image>();
		var resume = Make("ResumeButton", pausePanel.transform);
		resume.AddComponent<Image>();
		// Unpause is added and its UnpauseGame is wired to the button in one statement.
		resume.AddComponent<UIButton>().onClick.AddListener(resume.AddComponent<Unpause>().UnpauseGame);

		countdown = Make("Countdown");
		countdown.AddComponent<Text>();
		gameText = Make("GameText");
		gameText.AddComponent<Text>();
		modeText = Make("ModeText");
		modeText.AddComponent<Text>();
		gameTime = Make("GameTime");
		gameTime.AddComponent<Text>().fontSize = 50;
		gameTime.AddComponent<GameTime>();

		// Each type yields a pickup named after the class and a HUD icon with the suffix Icon, for
		// example SpeedPowerup and SpeedPowerupIcon; the pickup's UIPrefab is that icon.
		foreach (var kind in new[] { typeof(FireratePowerup), typeof(QuickshotPowerup), typeof(SpeedPowerup) })
		{
			var icon = Make(kind.Name + "Icon");
			icon.AddComponent<Image>();
			var powerupObject = Make(kind.Name);
			Sprite(powerupObject);
			Box(powerupObject, 1, true);
			powerupObject.AddComponent<Rotate>();
			// AddComponent(Type) returns Component, so this cast relies on each listed type
			// deriving from Powerup.
			var powerup = (Powerup)powerupObject.AddComponent(kind);
			powerup.UIPrefab = icon;
			powerups.Add(powerup);
		}
	}

	void BuildArena()
	{
		// This marker is the template at x = 0 under the holder; the spawn tile builds its own
		// marker and also wraps this one.
		spawnMarker = SpawnMarker(holder, 0);

		lazerWall = Make("LazerWall");
		lazerWall.AddComponent<LineRenderer>();
		var lazer = lazerWall.AddComponent<LazerWall>();
		lazer.lazerTaxture = Art<Texture>("Lazer");
		lazer.start = Make("Start", lazerWall.transform);
		lazer.start.AddComponent<ParticleSystem>();
		lazer.end = Make("End", lazerWall.transform);
		lazer.end.AddComponent<ParticleSystem>();
		var beam = Make("Beam", lazerWall.transform);
		beam.tag = "trap";
		Box(beam, 1, true);

		crateLeft = Make("CrateLeft");
		Sprite(crateLeft);
		crateBack = Make("CrateBack");
		Sprite(crateBack);
		background = Make("Background");
		Sprite(background);
		arenaBorder = Make("ArenaBorder");
		Sprite(arenaBorder);
		backgroundFill = Make("BackgroundFill");
		var filler = backgroundFill.AddComponent<AreaFiller>();
		filler.fillPrefab = Make("Star");
		Sprite(filler.fillPrefab);
		filler.offsetX = filler.offsetY = 5;

		// connected1 is used on every side of the fully joined tiles; the empty tile uses empty on
		// all of its sides.
		var all = ConnectivityState.connected1;
		emptyTile = Tile("EmptyTile", ConnectivityState.empty, ConnectivityState.empty);

		spawnTile = Tile("SpawnTile", all, all);
		var marker = SpawnMarker(spawnTile.transform, -2.5f);
		// The second spawn point mirrors the marker at x = -2.5 by sitting at +2.5, and it holds a
		// PrefabWrapper of spawnMarker instead of a marker of its own.
		var wrapped = Make("WrappedSpawn", spawnTile.transform, 2.5f, 0);
		wrapped.AddComponent<Trigger>();
		wrapped.AddComponent<PrefabWrapper>().prefab = spawnMarker;
		spawnTile.spawnPositions = new List<GameObject> { marker, wrapped };
		Make("PowerupSpawner", spawnTile.transform, 0, 2.5f).AddComponent<PowerupSpawner>();

		// Through Tile, the trap tile's TopI and TopII sides are semi and all its other sides are
		// connected1.
		trapTile = Tile("TrapTile", ConnectivityState.semi, all);
		var lazerWrapper = Make("LazerWrapper", trapTile.transform, 0, -3);
		lazerWrapper.AddComponent<Trigger>();
		var wrapper = lazerWrapper.AddComponent<PrefabWrapper>();
		wrapper.prefab = lazerWall;
		wrapper.lazorStart = new Vector2(-3, 0);
		wrapper.lazorEnd = new Vector2(3, 0);
		var spikesObject = Make("Spikes", trapTile.transform, -3, 2);
		spikesObject.tag = "trap";
		Sprite(spikesObject);
		Box(spikesObject, 2, true).enabled = false;
		var spikes = spikesObject.AddComponent<Spikes>();
		spikes.spikesIn = Art<Sprite>("SpikesIn");
		spikes.spikesOut = Art<Sprite>("SpikesOut");
		var obstacle = Make("Obstacle", trapTile.transform, 3, 2);
		obstacle.layer = LayerMask.NameToLayer("Obstacle");
		Sprite(obstacle);
		Box(obstacle, 2, false);
		obstacle.AddComponent<Obstacle>();
		var groundButton = Make("GroundButton", trapTile.transform, -3, 0);
		Sprite(groundButton);
		Box(groundButton, 1, true);
		var button = groundButton.AddComponent<GroundButton>();
		// The ground button's only triggerable is the spikes, 2 units above it at (-3, 2).
		button.triggerables.Add(spikesObject);
		button.sprite = Art<Sprite>("GroundButton");
		button.pressedSprite = Art<Sprite>("GroundButtonPressed");
		// The same spikes are also listed here, together with the lazer wrapper and the obstacle.
		trapTile.freeTriggerables = new List<GameObject> { lazerWrapper, spikesObject, obstacle };

		teleporterTile = Tile("TeleporterTile", all, all);
		var teleporterA = Teleporter("TeleporterA", -3, -3);
		var teleporterB = Teleporter("TeleporterB", 3, 3);
		// Each teleporter targets the other, a pair at opposite corners, (-3, -3) and (3, 3).
		teleporterA.target = teleporterB;
		teleporterB.target = teleporterA;
		teleporterTile.freeTriggerables = new List<GameObject> { teleporterA.gameObject, teleporterB.gameObject };
		var crate = Make("Crate", teleporterTile.transform, 0, 3);
		Sprite(crate);
		var perspective = crate.AddComponent<PerspectivObject>();
		// The crate's views for 90 and 180 degree turns come from the crateLeft and crateBack
		// templates built above.
		perspective.ReplaceRotation90 = crateLeft.transform;
		perspective.ReplaceRotation180 = crateBack.transform;

		// The right half is built first so the left half can reference it.
		bigTileRight = Tile("BigTileRight", all, all);
		bigTileLeft = Tile("BigTileLeft", all, all);
		bigTileLeft.NeighborRight = bigTileRight;
	}

	static GameObject SpawnMarker(Transform parent, float x)
	{
		var marker = Make("SpawnMarker", parent, x);
		Sprite(marker);
		Box(marker, 1, true);
		marker.AddComponent<SpawnMarkerBehavior>();
		return marker;
	}

	/// <summary>
	/// Parents to teleporterTile, so it must be called only after that tile is assigned.
	/// </summary>
	Teleporter Teleporter(string name, float x, float y)
	{
		var go = Make(name, teleporterTile.transform, x, y);
		Sprite(go);
		Box(go, 1.5f, true);
		return go.AddComponent<Teleporter>();
	}

	// a 10 x 10 tile whose top sides have the first state and the other sides the second
	TileDefinition Tile(string name, ConnectivityState top, ConnectivityState others)
	{
		var go = Make(name);
		// The box matches the 10-unit tile size but is created disabled.
		Box(go, 10, false).enabled = false;
		var tile = go.AddComponent<TileDefinition>();
		// The lists start empty, so BuildArena can add to them or replace them.
		tile.spawnPositions = new List<GameObject>();
		tile.freeTriggerables = new List<GameObject>();
		var borders = Make("Borders", go.transform);
		// One border side is made for each enum value, eight in all, two halves per edge.
		foreach (ConnectionDirections direction in System.Enum.GetValues(typeof(ConnectionDirections)))
		{
			var side = Make(ConnectionDirectionHelper.ToString(direction), borders.transform);
			// Each side sits 5 units from the centre, half the tile width, turned by its
			// direction's angle; for example, an angle of 90 moves (0, 5) to (-5, 0).
			side.transform.localPosition = Quaternion.Euler(0, 0, ConnectionDirectionHelper.GetAngleFromDirection(direction)) * new Vector3(0, 5);
			var wall = Make("Wall", side.transform);
			Sprite(wall);
			side.AddComponent<DisableChildren>().objects.Add(wall);
			// This relies on enum order: TopI and TopII are the only values up to TopII, so they
			// take top and every other direction takes others.
			var connectivity = new Connectivity { connectivity = direction <= ConnectionDirections.TopII ? top : others };
			// The field is found by the direction's string, so TileDefinition needs a field with
			// each name that ConnectionDirectionHelper.ToString gives.
			Engine.SetField(tile, ConnectionDirectionHelper.ToString(direction), connectivity);
		}
		return tile;
	}
}
