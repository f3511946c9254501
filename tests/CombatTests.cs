using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	static GameObject Trap(Vector3 position)
	{
		var trap = new GameObject("TestTrap") { tag = "trap" };
		trap.transform.position = position;
		Prefabs.Box(trap, 1, true);
		return trap;
	}

	static void Aim(float x, float y)
	{
		Input.SetAxis("dirHorizontalP1", x);
		Input.SetAxis("dirVerticalP1", y);
		Run(2);
	}

	// cat 1 at (6, 0) aims to the right, where the arena of seed 7 is open
	static void AimRightAcrossTheOpenSide(Vector2 cat2)
	{
		StartMatch();
		Place(new Vector2(6, 0), cat2);
		Aim(1, 0);
	}

	// cat 1 shoots one projectile to the right; cat 2 stands aside
	static GameObject ShootOnceAcrossTheOpenSide()
	{
		AimRightAcrossTheOpenSide(new Vector2(11, -8));
		Input.SetAxis("triggersP1", 1);
		Run(1);
		Input.SetAxis("triggersP1", 0);
		return GameObject.Find("Projectile(Clone)");
	}

	[Fact]
	public void CatMovesAimsAndIsSlowedByAMovementModifier()
	{
		StartMatch();
		Place(new Vector2(6, 0), new Vector2(11, -8));
		var cat = Cat(1);
		Input.SetAxis("moveHorizontalP1", 1);
		Aim(0, 1);
		Run(18);
		Assert.True(cat.transform.position.x > 8);
		Assert.True(cat.GetComponent<Animator>().GetFloat("MovementSpeed") > 5);
		Assert.Equal(0, cat.GetComponent<Animator>().GetInteger("MovementDir"));
		Assert.Equal(new Vector3(0, 1, 0), cat.GetComponent<PlayerCharacter>().aimAid.transform.localPosition);
		Input.SetAxis("moveHorizontalP1", 0);
		Run(30);
		var modifier = cat.AddComponent<PlayerMovementModifier>();
		modifier.intensity = 1;
		Input.SetAxis("moveHorizontalP1", 1);
		float x = cat.transform.position.x;
		Run(10);
		Assert.Equal(x, cat.transform.position.x, 1);
		Object.Destroy(modifier);
		Run(1);
		Assert.Equal(0, cat.GetComponent<PlayerCharacter>().movementDisability);
	}

	[Fact]
	public void ProjectileKillsTheCatItHitsAndScoresForTheShooter()
	{
		AimRightAcrossTheOpenSide(new Vector2(11, 0));
		Input.SetAxis("triggersP1", 1);
		Run(25);
		Assert.Null(Cat(2));
		Assert.NotNull(Cat(1));
		Assert.Equal(1, Player(1).GetKills());
		Assert.NotNull(GameObject.Find("Puff(Clone)"));
		Assert.True(Field<float>(GameManager.Get().currentCamera.GetComponent<CameraController>(), "cameraShake") > 0);
	}

	[Fact]
	public void ProjectileSlowsDownAndExpires()
	{
		var projectile = ShootOnceAcrossTheOpenSide();
		var body = projectile.GetComponent<Rigidbody2D>();
		Run(70);
		Assert.Equal(15, body.velocity.x, 1);
		Run(10);
		Assert.True(body.velocity.x < 5);
		Run(50);
		Assert.Null(projectile.GetComponent<Projectile>());
		Assert.Null(projectile.GetComponent<Collider2D>());
	}

	[Fact]
	public void DeathsScoreSuicideAndTrapDeathAgainstTheDeadCatsPlayer()
	{
		var projectile = ShootOnceAcrossTheOpenSide();
		Run(10);
		Cat(1).transform.position = projectile.transform.position + new Vector3(1, 0);
		Run(5);
		Assert.Null(Cat(1));
		Assert.Equal(-1, Player(1).GetKills());
		Trap(Cat(2).transform.position);
		Run(2);
		Assert.Null(Cat(2));
		Assert.Equal(-1, Player(2).GetKills());
	}

	[Fact]
	public void LinkChainsTheHitCatPullsItAndLetsGoOnTheNextPress()
	{
		AimRightAcrossTheOpenSide(new Vector2(11, 0));
		Input.SetAxis("buttonRBP1", 1);
		Run(20);
		var chain = Cat(1).GetComponent<LinkChain>();
		Assert.Same(Cat(2), chain.target);
		float x = Cat(2).transform.position.x;
		Run(15);
		Assert.True(Cat(2).transform.position.x < x - 1);
		Input.SetAxis("buttonRBP1", 0);
		Run(1);
		Input.SetAxis("buttonRBP1", 1);
		Run(1);
		Assert.Null(Cat(1).GetComponent<LinkChain>());
	}

	[Fact]
	public void PushWaveShovesTheOtherCatAndCreditsThePusher()
	{
		AimRightAcrossTheOpenSide(new Vector2(8, 0));
		Input.SetAxis("triggersP1", -1);
		Run(20);
		Assert.True(Cat(2).transform.position.x > 8.3f);
		Assert.Equal(6, Cat(1).transform.position.x);
		// the wave runs 15 units a second of game time
		var wave = GameObject.Find("Wave(Clone)").transform;
		float waveX = wave.position.x;
		Run(10);
		Assert.Equal(3, wave.position.x - waveX, 1);
		Trap(Cat(2).transform.position);
		Run(2);
		Assert.Null(Cat(2));
		Assert.Equal(1, Player(1).GetKills());
	}

	[Fact]
	public void PowerupIsTakenOncePerTypeAppliedWithAnIconThenRemovedAndRespawned()
	{
		GameScenes.prefabs.powerups.RemoveAll(p => !(p is FireratePowerup));
		Engine.SetField(GameScenes.prefabs.powerups[0], "duration", 2f);
		StartMatch();
		var powerups = Object.FindObjectsOfType<FireratePowerup>();
		Assert.Equal(2, powerups.Length);
		var shoot = Cat(1).GetComponent<ShootAbility>();
		Cat(1).transform.position = powerups[0].transform.position;
		Run(2);
		Assert.Equal(0.5f, shoot.cooldown);
		Assert.NotNull(GameObject.Find("FireratePowerupIcon(Clone)"));
		Cat(1).transform.position = powerups[1].transform.position;
		Run(2);
		Assert.Equal(0.5f, shoot.cooldown);
		Assert.Equal(powerups[1].transform.position, Cat(1).transform.position);
		Run(100);
		Assert.Equal(1, shoot.cooldown);
		Assert.Null(GameObject.Find("FireratePowerupIcon(Clone)"));
		Assert.True(Player(1).addPowerup(PowerupType.FIRERATE));
		Run(600);
		Assert.Equal(2, Object.FindObjectsOfType<FireratePowerup>().Length);
	}

	[Fact]
	public void GroundButtonTogglesTheSpikesThatKillTheCatOnThem()
	{
		StartMatch();
		var spikes = Object.FindObjectsOfType<Spikes>()[0];
		var collider = spikes.GetComponent<Collider2D>();
		bool enabled = collider.enabled;
		Place(GameObject.Find("GroundButton").transform.position, new Vector2(11, -8));
		Run(2);
		Assert.False(enabled);
		Assert.True(collider.enabled);
		Cat(2).transform.position = spikes.transform.position;
		Run(2);
		Assert.Null(Cat(2));
	}

	[Fact]
	public void TimerWrapperTeleporterAndButtonTriggerTheirTargets()
	{
		StartMatch();
		var obstacle = Object.FindObjectsOfType<Obstacle>()[0];
		var timer = new GameObject("TestTimer").AddComponent<Timer>();
		timer.cooldown = 0.1f;
		timer.triggerables.Add(obstacle.gameObject);
		bool on = obstacle.obstacleEnabled;
		Run(7);
		Assert.NotEqual(on, obstacle.obstacleEnabled);
		Run(5);
		Assert.Equal(on, obstacle.obstacleEnabled);
		// a timer that does not loop triggers once
		timer.loopTrigger = false;
		Run(7);
		Assert.NotEqual(on, obstacle.obstacleEnabled);
		Run(8);
		Assert.NotEqual(on, obstacle.obstacleEnabled);

		var lazer = Object.FindObjectsOfType<LazerWall>()[0];
		bool lazerOn = lazer.lazerEnabled;
		Assert.True(lazer.transform.parent.GetComponent<PrefabWrapper>().Trigger(null));
		Assert.NotEqual(lazerOn, lazer.lazerEnabled);

		var teleporterA = GameObject.Find("TeleporterA").GetComponent<Teleporter>();
		Place(teleporterA.transform.position, new Vector2(11, -8));
		Run(2);
		teleporterA.Trigger(null);
		Assert.True(teleporterA.target.transform.position == Cat(1).transform.position);

		var button = new GameObject("TestButton").AddComponent<Button>();
		var part = new GameObject("Part");
		part.transform.SetParent(button.transform);
		part.transform.localPosition = new Vector3(3, 0);
		button.triggerables.Add(obstacle.gameObject);
		Run(2);
		on = obstacle.obstacleEnabled;
		part.transform.localPosition = Vector3.zero;
		Run(1);
		Assert.NotEqual(on, obstacle.obstacleEnabled);
	}

	[Fact]
	public void ShortLitLazerDrawsALineFromItsStartToItsEnd()
	{
		StartArena();
		var wrapper = Object.FindObjectsOfType<LazerWall>()[0].transform.parent.GetComponent<PrefabWrapper>();
		wrapper.lazorEnd = wrapper.lazorStart + new Vector2(1.5f, 0);
		wrapper.dirty = true;
		Run(3);
		var lazer = wrapper.prefabInstance.GetComponent<LazerWall>();
		lazer.lazerEnabled = true;
		lazer.enableWarming = 1;
		Run(1);
		var line = lazer.GetComponent<LineRenderer>();
		Assert.Equal(2, line.positionCount);
		Assert.All(Field<Vector3[]>(line, "positions"), p => Assert.False(float.IsNaN(p.x)));
	}
}
