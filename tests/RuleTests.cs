/*
 * The wave and health rules are tested on a small Rules scene: one Managers object holding the
 * game, level, score, avatar and particle managers, bare tagged drone and helicopter prefabs, and
 * a single North spawn point. xUnit constructs the class for each test, so the constructor
 * registers the scene and starts the engine on it, and every test begins from a fresh scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The rules that the waves and health rest on, with the few objects they need built as a scene would hold them.
public class RuleTests
{
	LevelManager _level;
	AvatarManager _avatar;

	public RuleTests()
	{
		// The builder runs when the scene is built, which sets _level and _avatar to that scene's
		// own managers.
		SceneManager.Register("Rules", () =>
		{
			var managers = new GameObject("Managers");
			managers.AddComponent<GameManager>();
			_level = managers.AddComponent<LevelManager>();
			_level._DronePrefab = new GameObject("Drone") { tag = "Drone", prefab = true };
			_level._HelicopterPrefab = new GameObject("Helicopter") { tag = "FlyingEnemy", prefab = true };
			managers.AddComponent<ScoreManager>();
			_avatar = managers.AddComponent<AvatarManager>();
			managers.AddComponent<ParticleManager>();
			var spawns = new GameObject("EnemySpawnLocations");
			new GameObject("North").transform.SetParent(spawns.transform, false);
		});
		Engine.Start("Rules");
	}

	[Fact]
	public void WaveSpawnsDronesAndHelicoptersAtTheirIntervalsUpToTheirCounts()
	{
		// The first drone must come between 7.7 and 7.8 s, and the first helicopter between 7.8
		// and 9.6 s.
		Engine.Run(7.7f);
		Assert.Empty(Game.Made("Drone"));
		Engine.Run(0.1f);
		Assert.Single(Game.Made("Drone"));
		Assert.Empty(Game.Made("Helicopter"));
		Engine.Run(1.8f);
		Assert.Single(Game.Made("Helicopter"));
		Engine.Run(60);
		Assert.Equal(3, Game.Made("Drone").Count);	// 2.7 a wave, counted up
		Assert.Equal(2, Game.Made("Helicopter").Count);	// fewer than 1.4 in the field when each came
	}

	[Fact]
	public void KillEnemyEndsTheWaveOnceBothStopSpawningAndTheNextLargerWaveComesAfter5s()
	{
		// By 30 s both spawners have stopped. Killing a drone leaves the wave running, and killing
		// the helicopter after it ends the wave.
		Engine.Run(30);
		_level.KillEnemy(Game.Made("Drone")[0]);
		Assert.True(Game.Field<bool>(_level, "_isWaveActive"));
		_level.KillEnemy(Game.Made("Helicopter")[0]);
		Assert.False(Game.Field<bool>(_level, "_isWaveActive"));
		// The next wave must start 4.9 to 5.1 s after the end, with the drone count up from 2.7 to
		// 3.4 and the helicopter count up from 1.4 to 1.6.
		Engine.Run(4.9f);
		Assert.Equal(1, Game.Field<int>(_level, "_currentWave"));
		Engine.Run(0.2f);
		Assert.Equal(2, Game.Field<int>(_level, "_currentWave"));
		Assert.Equal(3.4f, Game.Field<float>(_level, "_DroneSpawn._maxEnemySpawnedCount"), 3);
		Assert.Equal(1.6f, Game.Field<float>(_level, "_HelicopterSpawn._maxEnemySpawnedCount"), 3);
	}

	[Fact]
	public void DamageLowersHealthAndItRegrowsUpTo1()
	{
		// Health regrows at 0.025 per second, so 0.9 becomes 0.95 after 2 s. After 10 more seconds
		// it is within 0.001 of 1 and then does not change.
		_avatar.Damage(0.1f);
		Assert.Equal(0.9f, _avatar.GetHealth(), 3);
		Engine.Run(2);
		Assert.Equal(0.95f, _avatar.GetHealth(), 3);
		Engine.Run(10);
		float full = _avatar.GetHealth();
		Assert.InRange(full, 1, 1.001f);
		Engine.Run(1);
		Assert.Equal(full, _avatar.GetHealth());
	}
}
