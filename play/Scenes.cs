// The game's two scenes, which Unity would load from its scene files: built in code with the real
// classes of src/, each public field set as a designer would set it in the inspector. Art is blank
// placeholders.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Enemy prefabs sit on layer 8, and GameManager gets the mask 1 &lt;&lt; 8 = 256, so only
	/// colliders on this layer pass the layer test in Physics.OverlapSphere.
	/// </summary>
	public const int EnemyLayer = 8;

	// Registers both scenes and loads the first, "Menu".
	public static void Start()
	{
		// Both builders are registered before Engine.Start, because loading a scene looks up its
		// builder by name.
		SceneManager.Register("Menu", BuildMenu);
		SceneManager.Register("VrFinalScene", BuildGame);
		Engine.Start("Menu");
	}

	static void BuildMenu()
	{
		Camera();
		Make("Play").AddComponent<PlayScript>();
	}

	static void BuildGame()
	{
		// Prefabs are not live, so they get no messages and no physics; the copies that
		// Instantiate makes do not carry the prefab flag, so they come alive.
		var laser = Prefab("Laser", EnemyLayer);
		laser.AddComponent<FlyingEnemyProjectileBehaviour>();
		Collider(laser, 0.2f);
		var rocket = Prefab("Rocket", EnemyLayer);
		rocket.AddComponent<FlyingEnemyProjectileBehaviour>()._Rocket = true;
		rocket.AddComponent<RocketBehaviour>();
		Collider(rocket, 0.3f);

		// The tags Drone and FlyingEnemy are what BulletBehaviour checks to decide which enemy a
		// bullet kills.
		var drone = Prefab("Drone", EnemyLayer, "Drone");
		drone.AddComponent<DroneBehaviour>()._ProjectilePrefab = laser;
		Collider(drone, 1);
		var helicopter = Prefab("Helicopter", EnemyLayer, "FlyingEnemy");
		var flying = helicopter.AddComponent<FlyingEnemyBehaviour>();
		flying._ProjectilePrefab = rocket;
		flying._Speed = 1;
		// The sockets are children of the helicopter, so each Instantiate copies them and points
		// the copy's socket fields at the copy's own children.
		flying._SocketLeft = Make("SocketLeft", new Vector3(-1.5f, -0.5f, 1), helicopter).transform;
		flying._SocketRight = Make("SocketRight", new Vector3(1.5f, -0.5f, 1), helicopter).transform;
		Collider(helicopter, 1.5f);
		var walker = Prefab("Walker", EnemyLayer);
		walker.AddComponent<CrawlingEnemyBehaviour>().speed = 3;
		walker.AddComponent<Rigidbody>().drag = 10;
		walker.AddComponent<Animator>();
		Collider(walker, 0.5f);
		// The three parts are empty children at the walker's origin, and they are copied along
		// with it.
		foreach (var part in new[] { "Body", "Legs", "Head" }) Make(part, Vector3.zero, walker);

		var managers = Make("Managers");
		managers.AddComponent<GameManager>()._EnemyLayer = 1 << EnemyLayer;
		var level = managers.AddComponent<LevelManager>();
		level._DronePrefab = drone;
		level._HelicopterPrefab = helicopter;
		level._WalkerPrefab = walker;
		level._SpawnWalkers = true;
		managers.AddComponent<ScoreManager>();
		var sound = managers.AddComponent<SoundManager>();
		sound.AudioSource = managers.AddComponent<AudioSource>();
		sound.Example1 = new AudioClip { name = "example1" };
		var avatar = Make("Avatar", Vector3.zero, null, "PlayerRadius");
		// This collider is a trigger, so its overlaps with the enemies' solid colliders are
		// reported; the engine reports a pair only when at least one of the two is a trigger.
		Collider(avatar, 2, true);
		managers.AddComponent<AvatarManager>()._Avatar = avatar;
		var particles = managers.AddComponent<ParticleManager>();
		particles._Explosion = Effect("Explosion");
		particles._BulletHit = Effect("BulletHit");
		particles._BulletHitBlack = Effect("BulletHitBlack");

		var spawns = Make("EnemySpawnLocations");
		Make("North", new Vector3(0, 6, 30), spawns);
		Make("SouthEast", new Vector3(25, 6, -15), spawns);
		Make("SouthWest", new Vector3(-25, 6, -15), spawns);
		var walkerSpawns = Make("WalkerSpawns");
		Make("East", new Vector3(20, 0, 0), walkerSpawns);
		Make("West", new Vector3(-20, 0, 0), walkerSpawns);
		Collider(Make("JumpLowZone", new Vector3(10, 0, 0), null, "JumpLow"), 1, true);

		var bullet = Prefab("Bullet", 0);
		bullet.AddComponent<Rigidbody>().mass = 0.05f;
		// This is a trigger of radius 0.3, so against a drone of radius 1 it fires OnTriggerEnter
		// once their centres are within 1.3 of each other.
		Collider(bullet, 0.3f, true);
		bullet.AddComponent<BulletBehaviour>();
		var camera = Camera();
		// Program.Press offers the gyro button only while this object is active.
		camera.AddComponent<GyroCam>().GyroButtonGO = Make("GyroButton");
		camera.AddComponent<ShootingBehaviour>().testObj = bullet;
		Make("Gun", new Vector3(0.35f, -0.6f, 0.5f)).AddComponent<LookAtMouse>().speed = 5;

		var score = Make("ScoreText");
		score.AddComponent<Text>();
		score.AddComponent<UI_Score>()._UI = score;
		var health = Make("HealthBar");
		health.AddComponent<Image>();
		health.AddComponent<UI_Health>();
		var pickUps = Make("PickUpsBar");
		pickUps.AddComponent<Image>();
		pickUps.AddComponent<UI_PickUpsCharacter>();
		var gameOver = Make("GameOverCanvas");
		gameOver.AddComponent<UI_GameOver>()._CanvasGameOver = gameOver.AddComponent<Canvas>();
		Make("RestartButton").AddComponent<UI_Restart>();
	}

	// The camera with the Cardboard components, and the VR button that switches them.
	static GameObject Camera()
	{
		// Camera.main finds the camera by this tag; each scene builds its own camera, because
		// loading a scene destroys the previous scene's root objects unless DontDestroyOnLoad kept
		// them.
		var camera = Make("Main Camera", Vector3.zero, null, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<Cardboard>();
		camera.AddComponent<CardboardHead>();
		camera.AddComponent<StereoController>();
		var button = Make("VRButton");
		var vr = button.AddComponent<EnableCardboard>();
		vr.CameraGO = camera;
		vr.CardboardButtonImage = button.AddComponent<Image>();
		vr.CardboardSprites = new[] { new Sprite { name = "vr-0" }, new Sprite { name = "vr-1" }, new Sprite { name = "vr-2" }, new Sprite { name = "vr-3" } };
		return camera;
	}

	/// <summary>
	/// The parent is set first, so position is applied as a world position: under a parent at the
	/// origin with no rotation, (-1.5, -0.5, 1) is also the local offset.
	/// </summary>
	static GameObject Make(string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged")
	{
		var made = new GameObject(name) { tag = tag };
		if (parent != null) made.transform.SetParent(parent.transform, false);
		made.transform.position = position;
		return made;
	}

	static GameObject Prefab(string name, int layer, string tag = "Untagged")
	{
		var prefab = Make(name, Vector3.zero, null, tag);
		prefab.layer = layer;
		prefab.prefab = true;
		return prefab;
	}

	static GameObject Effect(string name)
	{
		var effect = Prefab(name, 0);
		effect.AddComponent<ParticleEffectBehaviour>();
		return effect;
	}

	static void Collider(GameObject owner, float radius, bool isTrigger = false)
	{
		var collider = owner.AddComponent<SphereCollider>();
		collider.radius = radius;
		collider.isTrigger = isTrigger;
	}
}
