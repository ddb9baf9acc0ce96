/*
 * Each test starts the game through the scenes built for play, drives it with Game.Play commands
 * such as taps, presses, pointer moves and waits, then checks the result through components, made
 * objects and private fields. The engine state is one per process, so every test calls
 * Scenes.Start or Game.Enter before it drives the game, and shares no objects with other tests.
 * NextRocket steps frames until a new rocket appears. Flat drops a vector's height so that
 * horizontal distances and bearings can be compared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of ../shared/JOBS.md, through the scenes that play/ builds.
public class JobTests
{
	[Fact]
	public void InVrModeATapLoadsTheGame()
	{
		Scenes.Start();
		// Outside VR mode the centre tap leaves the scene at Menu; only after the vr button is
		// pressed does the same tap load VrFinalScene.
		Game.Play("tap 640 360", "wait 0.1");
		Assert.Equal("Menu", Engine.SceneName);
		Game.Play("press vr", "tap 640 360");
		Assert.Equal("VrFinalScene", Engine.SceneName);
	}

	[Fact]
	public void TheVrButtonSwitchesCardboardAndRunsItsSprite()
	{
		Scenes.Start();
		var button = Game.Find<EnableCardboard>();
		var camera = button.CameraGO;
		// Each vr press switches Cardboard and the camera's stereo and head components together,
		// and the half-second wait lets the button's sprite reach its last frame; a second press
		// brings the first sprite back.
		Game.Play("press vr", "wait 0.5");
		Assert.True(Cardboard.SDK.VRModeEnabled && Cardboard.SDK.enabled);
		Assert.True(camera.GetComponent<StereoController>().enabled && camera.GetComponent<CardboardHead>().enabled);
		Assert.Same(button.CardboardSprites.Last(), button.CardboardButtonImage.sprite);
		Game.Play("press vr", "wait 0.5");
		Assert.False(Cardboard.SDK.VRModeEnabled || Cardboard.SDK.enabled);
		Assert.False(camera.GetComponent<StereoController>().enabled || camera.GetComponent<CardboardHead>().enabled);
		Assert.Same(button.CardboardSprites[0], button.CardboardButtonImage.sprite);
	}

	[Fact]
	public void WithNoGyroscopeTheHeldPointerTurnsTheCameraAndAHardSetRotationHolds()
	{
		Game.Enter();
		var gyro = Game.Find<GyroCam>();
		var camera = Camera.main.transform;
		// SystemInfo.supportsGyroscope is false unless a test sets it, so the gyro button stays
		// hidden and manual input is on from the start.
		Assert.False(gyro.GyroButtonGO.activeSelf);
		Assert.True(gyro.ManualInput);
		// Holding the pointer 100 pixels right of centre for 2 s turns the yaw from its start of
		// 180 to somewhere between 190 and 230.
		Game.Play("down 640 360", "wait 0.02", "move 740 360", "wait 2");
		Assert.InRange(camera.rotation.eulerAngles.y, 190, 230);
		// A pointer far above the screen pushes the pitch as far as it goes; forward.y above 0.99
		// shows that the pitch stops at straight up instead of going past it.
		Game.Play("move 640 100000", "wait 5", "up");
		Assert.True(camera.forward.y > 0.99f, "looks straight up, not flipped over");
		// With the pointer released, HardSetRotation must win over manual turning, and 3 s later
		// the yaw must still read exactly 90.
		gyro.HardSetRotation(Quaternion.Euler(0, 90, 0));
		Game.Play("wait 3");
		Assert.Equal(90, camera.rotation.eulerAngles.y, 0);	// the start rotation (180) taken twice, then 90
	}

	[Fact]
	public void TheGyroAndManualButtonsSwitchInput()
	{
		// The gyroscope flag is static and shared by every test, so finally puts it back; test
		// parallelization is disabled for the same reason.
		SystemInfo.supportsGyroscope = true;
		try
		{
			Game.Enter();
			var gyro = Game.Find<GyroCam>();
			Assert.False(gyro.ManualInput);
			Game.Play("press manual");
			Assert.True(gyro.ManualInput);
			// The switch back to the gyro is delayed: manual input still holds 0.5 s after the
			// press and is off by 1.1 s.
			Game.Play("press gyro", "wait 0.5");
			Assert.True(gyro.ManualInput);
			Game.Play("wait 0.6");
			Assert.False(gyro.ManualInput);
		}
		finally
		{
			SystemInfo.supportsGyroscope = false;
		}
	}

	[Fact]
	public void GameManagerWiresTheManagersAndTheWaveSpawnsEnemies()
	{
		Game.Enter();
		var managers = GameManager.SingleTon();
		Assert.Same(managers.GetComponent<LevelManager>(), managers.GetLevelManager());
		Assert.Same(managers.GetComponent<ScoreManager>(), managers.GetScoreManager());
		Assert.Same(managers.GetComponent<AvatarManager>(), managers.GetAvatarManager());
		Assert.Same(managers.GetComponent<SoundManager>(), managers.GetSoundManager());
		Assert.Same(managers.GetComponent<ParticleManager>(), managers.GetParticleManager());
		// After 10 s the first wave has made exactly one drone and one helicopter; RuleTests
		// checks their spawn times more finely.
		Game.Play("wait 10");
		Assert.Single(Game.Made("Drone"));
		Assert.Single(Game.Made("Helicopter"));
	}

	[Fact]
	public void TheDroneRisesCirclesInFacingThePlayerAndFiresEveryHalfSecond()
	{
		Game.Enter();
		// At 7.8 s the drone has just appeared below y = 0. Over the next 2.01 s it must rise more
		// than 1.5, come over 1.5 closer horizontally, swing round the player and keep facing the
		// origin. Firing once each half second leaves four lasers.
		Game.Play("wait 7.8");
		var drone = Game.Made("Drone").Single().transform;
		var before = drone.position;
		Assert.True(before.y < 0);
		Game.Play("wait 2.01");
		var after = drone.position;
		Assert.True(after.y > before.y + 1.5f);
		Assert.True(Flat(after).magnitude < Flat(before).magnitude - 1.5f);
		Assert.True(Vector3.Dot(Flat(after).normalized, Flat(before).normalized) < 0.99f, "moved round the player");
		Assert.True(Vector3.Dot(drone.forward, (Vector3.zero - after).normalized) > 0.999f);
		Assert.Equal(4, Game.Made("Laser").Count);
	}

	[Fact]
	public void TheHelicopterRisesToItsSpotAndFiresRocketsFromEachSocketInTurn()
	{
		Game.Enter();
		Game.Play("wait 9.6");
		var helicopter = Game.Made("Helicopter").Single();
		var spawned = helicopter.transform.position;
		var flying = helicopter.GetComponent<FlyingEnemyBehaviour>();
		// The first rocket must leave the left socket and the next the right, 5 to 7.02 s apart.
		// Positions are compared as strings formatted to two decimals, so float noise below that
		// does not fail the test. By the first rocket the helicopter has risen 18 to 22 and faces
		// the origin.
		var (left, leftTime) = NextRocket();
		Assert.Equal(flying._SocketLeft.position.ToString(), left.position.ToString());
		Assert.InRange(helicopter.transform.position.y - spawned.y, 18, 22);
		Assert.True(Vector3.Dot(helicopter.transform.forward, (Vector3.zero - helicopter.transform.position).normalized) > 0.99f);
		var (right, rightTime) = NextRocket();
		Assert.Equal(flying._SocketRight.position.ToString(), right.position.ToString());
		Assert.InRange(rightTime - leftTime, 5, 7.02f);
	}

	[Fact]
	public void LasersAndRocketsReachThePlayerHurtItAndExplode()
	{
		Game.Enter();
		var avatar = GameManager.SingleTon().GetAvatarManager();
		var level = GameManager.SingleTon().GetLevelManager();
		var laser = level._DronePrefab.GetComponent<DroneBehaviour>()._ProjectilePrefab;
		var rocket = level._HelicopterPrefab.GetComponent<FlyingEnemyBehaviour>()._ProjectilePrefab;
		foreach (var prefab in new[] { laser, rocket })
		{
			// Each shot starts at (3, 4, 10), and frames run until it is destroyed or time passes
			// 5 s. Health is read before each frame, so the last reading comes before the hit.
			var shot = (GameObject)Object.Instantiate(prefab, new Vector3(3, 4, 10), Quaternion.identity);
			float health;
			do
			{
				health = avatar.GetHealth();
				Engine.Frame();
			} while (shot && Time.time < 5);
			// A hit costs 0.04, less one frame of regrowth at 0.025 per second; for example, with
			// 0.02 s frames the drop is 0.04 - 0.0005 = 0.0395.
			Assert.Equal(0.04f - 0.025f * Engine.FrameTime, health - avatar.GetHealth(), 4);
		}
		// One explosion is made for each shot that hit.
		Assert.Equal(2, Game.Made("Explosion").Count);
		// This leaves 0.01 health, less than one hit takes, so the laser fired at the origin must
		// end the game and show the game-over canvas.
		avatar.Damage(avatar.GetHealth() - 0.01f);
		Object.Instantiate(laser, new Vector3(0, 0, 10), Quaternion.identity);
		Game.Play("wait 1.5");
		Assert.True(Game.Find<UI_GameOver>()._CanvasGameOver.enabled);
	}

	[Fact]
	public void WalkersWalkToThePlayerJumpAtJumpLowDieAtItsRadiusAndHurtItOnce5sLater()
	{
		Game.Enter();
		var avatar = GameManager.SingleTon().GetAvatarManager();
		// The two walkers appear at x = 20 and x = -20.
		Game.Play("wait 0.02");
		var walkers = Game.Made("Walker");
		Assert.Equal(new[] { "(20.00, 0.00, 0.00)", "(-20.00, 0.00, 0.00)" }, walkers.Select(w => w.transform.position.ToString()));
		Game.Play("wait 0.1");
		// Child 2 is read as the head. Adding 360 before the modulo keeps the change positive, so
		// a turn of -90 reads as 270.
		var head = walkers[0].transform.GetChild(2);
		float yaw = head.rotation.eulerAngles.y;
		Game.Play("wait 0.02");
		Assert.InRange((head.rotation.eulerAngles.y - yaw + 360) % 360, 269.9f, 270.1f);	// the head turns by -90 each step
		// By 3.6 s only the walker from x = 20 has crossed the JumpLow zone, so it alone has the
		// Jump trigger; the other's trigger is still 0 because it was never set.
		Game.Play("wait 3.48");
		Assert.True(walkers[0].transform.position.x < 10, "walked past the JumpLow zone at x = 10");
		Assert.Equal(Animator.StringToHash("Jump"), walkers[0].GetComponent<Animator>().LastTrigger);
		Assert.Equal(0, walkers[1].GetComponent<Animator>().LastTrigger);
		// Both walkers must die 2 to 2.5 from the origin. The first hurt to the player comes about
		// 5 s after they die, not when they arrive.
		Game.RunUntil(() => walkers.All(w => w.GetComponent<Animator>().LastTrigger == Animator.StringToHash("Die")));
		float died = Time.time;
		Assert.All(walkers, w => Assert.InRange(w.transform.position.magnitude, 2, 2.5f));
		Game.RunUntil(() => avatar.GetHealth() < 1);
		Assert.InRange(Time.time - died, 4.9f, 5.1f);
		// The extra 0.24 s lets the second walker's hit land too; a third hit would push the loss
		// past the 0.08 bound.
		Game.Play("wait 0.04", "wait 0.2");
		Assert.InRange(1 - avatar.GetHealth(), 2 * 0.04f - 0.025f * 0.3f, 2 * 0.04f);	// once each, less 0.3 s of regrowth
		Assert.Empty(Game.Made("Walker"));
	}

	[Fact]
	public void InVrModeATapShootsABulletThatKillsTheHelicopterItHits()
	{
		Game.Enter();
		// After 18 s in VR mode the camera is aimed at the first helicopter, then aimed again 1.5
		// s later so that the aim follows its latest position.
		Game.Play("press vr", "wait 18");
		var helicopter = Game.Made("Helicopter")[0];
		var level = GameManager.SingleTon().GetLevelManager();
		var gyro = Game.Find<GyroCam>();
		gyro.HardSetRotation(Quaternion.LookRotation(helicopter.transform.position - Camera.main.transform.position));
		Game.Play("wait 1.5");
		gyro.HardSetRotation(Quaternion.LookRotation(helicopter.transform.position - Camera.main.transform.position));
		Game.Play("wait 0.02");
		// The active count is read just before the tap. The bullet's kill must lower it by one,
		// add 100 to the score and leave one BulletHit effect.
		int active = Game.Field<int>(level, "_HelicopterSpawn._currentEnemyActiveCount");
		Game.Play("tap 640 360", "wait 1.5");
		Assert.False(helicopter);
		Assert.Equal("Score: 100", Game.Find<UnityEngine.UI.Text>().text);
		Assert.Single(Game.Made("BulletHit"));
		Assert.Equal(active - 1, Game.Field<int>(level, "_HelicopterSpawn._currentEnemyActiveCount"));
	}

	[Fact]
	public void TheGunTurnsTowardThePointersPointOnItsGround()
	{
		Game.Enter();
		Game.Play("move 640 0", "wait 3");
		// The camera at the origin looks along -z; the bottom centre pixel meets the gun's ground (y = -0.6) at (0, -0.6, -1.04).
		var expected = (new Vector3(0, -0.6f, -0.6f / Mathf.Sin(System.MathF.PI / 6) * Mathf.Cos(System.MathF.PI / 6)) - GameObject.Find("Gun").transform.position).normalized;
		// A dot product above 0.999 allows about 2.6 degrees between the gun's facing and the
		// expected direction.
		Assert.True(Vector3.Dot(GameObject.Find("Gun").transform.forward, expected) > 0.999f);
	}

	[Fact]
	public void HealthBarsShowTheHealthAsItRegrows()
	{
		Game.Enter();
		GameManager.SingleTon().GetAvatarManager().Damage(0.5f);
		Game.Play("wait 2");
		// Damage of 0.5 leaves 0.5 health, and 2 s of regrowth at 0.025 per second brings it to
		// 0.55; both bars must fill to that amount.
		Assert.Equal(0.55f, GameObject.Find("HealthBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
		Assert.Equal(0.55f, GameObject.Find("PickUpsBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
	}

	[Fact]
	public void TheScoreShowsOnScreen()
	{
		Game.Enter();
		GameManager.SingleTon().GetScoreManager().AddScore(100);
		Game.Play("wait 0.02");
		Assert.Equal("Score: 100", Game.Find<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void AtHealth0TimeStopsUntilATapRestartsAndTheRestartButtonResets()
	{
		Game.Enter();
		// Damage of 2 takes health below zero. That must stop time and show the game-over canvas,
		// and a tap must restore time and hide the canvas.
		Game.Play("wait 10");
		var managers = GameManager.SingleTon();
		managers.GetScoreManager().AddScore(100);
		managers.GetAvatarManager().Damage(2);
		Game.Play("wait 1");
		Assert.Equal(0, Time.timeScale);
		var canvas = Game.Find<UI_GameOver>()._CanvasGameOver;
		Assert.True(canvas.enabled);
		Game.Play("tap 640 360");
		Assert.Equal(1, Time.timeScale);
		Assert.False(canvas.enabled);
		// One frame after the restart, enemies and lasers are gone, the score is 0, health is full
		// and no wave runs. Five seconds later the drone count is back to the first wave's 2.7.
		Game.Play("wait 0.02");
		Assert.Empty(Game.Made("Drone").Concat(Game.Made("Helicopter")).Concat(Game.Made("Laser")));
		Assert.Equal(0, managers.GetScoreManager().GetScore());
		Assert.True(managers.GetAvatarManager().GetHealth() >= 1);
		Assert.False(Game.Field<bool>(managers.GetLevelManager(), "_isWaveActive"));
		Game.Play("wait 5");
		Assert.Equal(2.7f, Game.Field<float>(managers.GetLevelManager(), "_DroneSpawn._maxEnemySpawnedCount"), 3);

		// The restart button resets the score and the wave in the same way, without a game over.
		managers.GetScoreManager().AddScore(100);
		Game.Play("press restart");
		Assert.Equal(0, managers.GetScoreManager().GetScore());
		Assert.False(Game.Field<bool>(managers.GetLevelManager(), "_isWaveActive"));
	}

	[Fact]
	public void AnEffectPlaysAtItsPointForItsTime()
	{
		Game.Enter();
		var particles = GameManager.SingleTon().GetParticleManager();
		// The explosion is called without a time and the bullet hit with 1 s. The hit must be gone
		// by 1.02 s, and the explosion must still exist at 4.92 s and be gone by 5.02 s.
		particles.PlayParticleEffect(ParticleManager.EffectToPlay.Explosion, new Vector3(1, 2, 3));
		particles.PlayParticleEffect(ParticleManager.EffectToPlay.BulletHitBlack, Vector3.one, 1);
		Assert.Equal("(1.00, 2.00, 3.00)", Game.Made("Explosion").Single().transform.position.ToString());
		Game.Play("wait 1.02");
		Assert.Empty(Game.Made("BulletHitBlack"));
		Game.Play("wait 3.9");
		Assert.Single(Game.Made("Explosion"));
		Game.Play("wait 0.1");
		Assert.Empty(Game.Made("Explosion"));
	}

	[Fact]
	public void PlayOneShotPlaysTheClipThroughTheAudioSource()
	{
		Game.Enter();
		var sound = GameManager.SingleTon().GetSoundManager();
		sound.PlayOneShot(SoundManager.SoundToPlay.example1);
		Assert.Same(sound.Example1, sound.AudioSource.Played.Single());
	}

	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

	// Runs frames until a helicopter fires a new rocket, the player kept alive meanwhile; the rocket, where it is made, and when.
	static (Transform rocket, float time) NextRocket()
	{
		// Rockets that already exist are excluded, so whatever Except leaves is new. Resetting the
		// avatar each frame stops the game from ending while it waits. If no rocket comes within
		// 1000 frames, it returns null and time 0.
		var before = Game.Made("Rocket");
		for (int frame = 0; frame < 1000; frame++)
		{
			GameManager.SingleTon().GetAvatarManager().Reset();
			Engine.Frame();
			var rocket = Game.Made("Rocket").Except(before).FirstOrDefault();
			if (rocket) return (rocket.transform, Time.time);
		}
		return (null, 0);
	}
}
