/*
 * Builds Level1's objects: a PanelManager object that holds every UI panel, a HUD of power-up
 * buttons, pause, cut-scene, tutorial and result panels, the managers, and the prefabs that
 * ObjectPools takes with their pool sizes. Each panel is filled while active and switched off
 * last, so Show, Named and Click skip it until it is activated. Values come from SceneValues, and
 * the building list comes from GameManager.Instance's game data, so GameManager must exist when
 * this scene loads. Public fields left unset here get blanks when BuildScene blanks the scene's
 * new roots after Build returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Level1: a city's level with its tutorials, HUD, power-ups, pause, cut scene and results.</summary>
static class LevelScene
{
	public static void Build()
	{
		Host.Add<Camera>("Main Camera");
		// The PanelManager's own object serves as the canvas: every panel below is its child. It
		// has no Canvas component, so Click's hidden-canvas test passes for its buttons.
		PanelManager panels = Host.Add<PanelManager>("PanelManager");
		GameObject canvas = panels.gameObject;

		GameObject pause = Host.Obj("PausePanel", canvas);
		panels.pausePanel = pause;
		Host.Button("Resume", pause, panels.Pause);
		Host.Button("Retry", pause, panels.RetryLevel);
		panels.exitButton = Host.Button("QuitLevel", pause, panels.WorldMapQuit).gameObject;
		// The skip-tutorial object is a child of the pause panel, so it hides and shows with it.
		// SkipTutorial and PanelManager both point at it.
		SkipTutorial skip = Host.Add<SkipTutorial>("SkipTutorial", pause);
		skip.pausePanel = pause;
		panels.skipTutorialPanel = skip.gameObject;
		Host.Button("SkipToWorld", skip.gameObject, skip.SkipToWorld);
		pause.SetActive(false);

		GameObject hud = Host.Add<HUDText>("HUD", canvas).gameObject;
		panels.hudPanel = hud;
		Host.Button("Pause", hud, panels.Pause);
		PowerUpsManager powerUps = Host.Add<PowerUpsManager>("PowerUpsManager");
		// Each power-up button calls UsePowerUp with its own name. Its count Text is a child of
		// the button, and the out parameter writes it into PanelManager's matching amount field.
		panels.nuke = PowerUp("Nuke", hud, powerUps, out panels.nukeAmount);
		panels.freeze = PowerUp("Freeze", hud, powerUps, out panels.freezeAmount);
		panels.drone = PowerUp("Drone", hud, powerUps, out panels.droneAmount);
		panels.shield = PowerUp("Shield", hud, powerUps, out panels.shieldAmount);
		// The power-up animations hang under PowerUpsManager, which is a root outside the panel
		// tree, so hiding the HUD leaves them as they are.
		powerUps.freezeAnimation = Host.Add<Freezing>("Freezing", powerUps.gameObject).gameObject;
		powerUps.droneAnimation = Host.Add<Droning>("Droning", powerUps.gameObject).gameObject;
		powerUps.shieldAnimation = Host.Add<Shielding>("Shielding", powerUps.gameObject).gameObject;
		panels.goldSlimePanel = Host.Add<GoldPanelManager>("GoldPanelManager", hud).gameObject;
		panels.progressPanel = Host.Obj("ProgressPanel", hud);
		Host.Add<ComboStreak>("ComboStreak", hud);

		GameObject cutScene = Host.Add<Blimp>("CutScene", canvas).gameObject;
		panels.cutScenePanel = cutScene;
		Host.Button("Continue", cutScene, panels.ShowResults);
		cutScene.SetActive(false);

		Tutorial1Manager tutorial1 = Host.Add<Tutorial1Manager>("Tutorial1Panel", canvas);
		panels.tutorialPanel = tutorial1.gameObject;
		tutorial1.textPanel = Host.Obj("TextPanel", tutorial1.gameObject);
		Host.Button("Tutorial1Next", tutorial1.textPanel, tutorial1.NextStep);
		tutorial1.newspaper2 = Hidden("newspaper2", tutorial1.gameObject);
		tutorial1.newspaper3 = Hidden("newspaper3", tutorial1.gameObject);
		tutorial1.flyingPanel = Hidden("flyingPanel", tutorial1.gameObject);
		tutorial1.gameObject.SetActive(false);

		Tutorial2Manager tutorial2 = Host.Add<Tutorial2Manager>("Tutorial2Panel", canvas);
		panels.tutorial2Panel = tutorial2.tutorial2Panel = tutorial2.gameObject;
		tutorial2.textPanel = Host.Obj("TextPanel", tutorial2.gameObject);
		Host.Button("Tutorial2Next", tutorial2.textPanel, tutorial2.GenericNextStep);
		tutorial2.pointer = Hidden("pointer", tutorial2.gameObject);
		tutorial2.pointer2 = Hidden("pointer2", tutorial2.gameObject);
		tutorial2.pointer3 = Hidden("pointer3", tutorial2.gameObject);
		tutorial2.gameObject.SetActive(false);

		ResultPanel results = Host.Add<ResultPanel>("ResultPanel", canvas);
		GameObject page = results.gameObject;
		panels.resultPanel = page;
		results.NextLevelButton = Host.Button("NextLevel", page, results.NextLevel).gameObject;
		results.WorldMapButton = Host.Button("WorldMap", page, results.GotoMainMenu).gameObject;
		results.RetryButton = Host.Button("RetryLevel", page, results.RetryLevel).gameObject;
		// The ads listener reads multiplier at click time, not when it is bound. The
		// GoldMultiplierButton can only be added to the button's object after Host.Button has made
		// it, so the variable starts null and is set on the next line, before any click can
		// happen.
		GoldMultiplierButton multiplier = null;
		results.AdsButton = Host.Button("AdsButton", page, () => multiplier.ShowAds()).gameObject;
		multiplier = results.AdsButton.AddComponent<GoldMultiplierButton>();
		results.AdsButton.SetActive(false);
		Tutorial3Manager tutorial3 = Host.Add<Tutorial3Manager>("Tutorial3Panel", page);
		results.tutorial3Panel = tutorial3.tutorial3Panel = tutorial3.gameObject;
		Host.Button("Tutorial3Next", tutorial3.gameObject, tutorial3.NextStep);
		tutorial3.gameObject.SetActive(false);
		Host.Add<WeatherBox>("WeatherBox", page).resultPanel = results;
		// slimes and slimeObjects are parallel lists: entry i of each is the same WaveSlime i.
		// There are SceneValues.ResultSlimes (18) of them, and each starts inactive.
		results.slimes = new List<Animator>();
		results.slimeObjects = new List<GameObject>();
		for (int i = 0; i < SceneValues.ResultSlimes; i++)
		{
			Animator slime = Host.Add<Animator>("WaveSlime" + i, page);
			slime.gameObject.SetActive(false);
			results.slimes.Add(slime);
			results.slimeObjects.Add(slime.gameObject);
		}
		page.SetActive(false);

		Host.Add<LevelManager>("LevelManager");
		AttackManager attack = Host.Add<AttackManager>("AttackManager");
		attack.totalWaves = SceneValues.TotalWaves;
		attack.slimesPerWave = SceneValues.SlimesPerWave;
		// Pool appends to prefabs and counts together, so counts[i] is the pool size of
		// prefabs[i], and every prefab has to go through Pool to keep that true. Buildings come
		// first, each with SceneValues.Buildings copies, in the order the game data's buildings
		// dictionary yields its keys.
		ObjectPools pools = Host.Add<ObjectPools>("ObjectPools");
		pools.prefabs = new List<GameObject>();
		pools.counts = new List<int>();
		foreach (string id in GameManager.Instance._gameData.buildings.Keys)
		{
			Pool(pools, Building(id), SceneValues.Buildings);
		}
		Silo silo = Host.Add<Silo>("silo1biped");
		silo.ReloadTimeMax = silo.ReloadTime = SceneValues.ReloadTimeMax;
		silo.Heatlh = Health(silo.gameObject);
		silo.sprite = silo.gameObject.AddComponent<SpriteRenderer>();
		silo.slimeEat = silo.gameObject.AddComponent<SlimeEat>();
		silo.slimeEat.building = silo;
		Pool(pools, silo.gameObject, SceneValues.Silos);
		SiloMissile missile = Host.Add<SiloMissile>("newsilomissile");
		missile.speed = SceneValues.MissileSpeed;
		missile.blastRadius = SceneValues.BlastRadius;
		Pool(pools, missile.gameObject, SceneValues.Missiles);
		BaseSlime slimePrefab = Host.Add<BaseSlime>("Slime");
		slimePrefab.speed = SceneValues.SlimeSpeed;
		slimePrefab.damage = SceneValues.SlimeDamage;
		slimePrefab.gameObject.AddComponent<SpriteRenderer>();
		Pool(pools, slimePrefab.gameObject, SceneValues.Slimes);
		SlimeExplosion explosion = Host.Add<SlimeExplosion>("SlimeExplosion");
		explosion.goldDelay = SceneValues.GoldDelay;
		// Each pooled explosion's particle system lasts 1 second, and its goldDelay is 0.5.
		explosion._system = explosion.gameObject.AddComponent<ParticleSystem>();
		explosion._system.duration = SceneValues.ExplosionDuration;
		Pool(pools, explosion.gameObject, SceneValues.Explosions);
		GoldSlime gold = Host.Add<GoldSlime>("GoldSlime");
		gold.speed = SceneValues.GoldSlimeSpeed;
		gold.gameObject.AddComponent<SpriteRenderer>();
		Pool(pools, gold.gameObject, SceneValues.GoldSlimes);
		Drone drone = Host.Add<Drone>("Drone");
		drone.speed = SceneValues.DroneSpeed;
		drone.blastRadius = SceneValues.DroneBlastRadius;
		drone.height = SceneValues.DroneHeight;
		drone.gameObject.AddComponent<SpriteRenderer>();
		Pool(pools, drone.gameObject, SceneValues.DronesAndShields);
		Shield shield = Host.Add<Shield>("Shield");
		shield.duration = SceneValues.ShieldTime;
		shield.gameObject.AddComponent<SpriteRenderer>();
		Pool(pools, shield.gameObject, SceneValues.DronesAndShields);
	}

	/// <summary>
	/// Returns a child of parent that is already inactive, so Show, Named and Click skip it until
	/// it is activated.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject go = Host.Obj(name, parent);
		go.SetActive(false);
		return go;
	}

	static Button PowerUp(string name, GameObject hud, PowerUpsManager powerUps, out GameObject amount)
	{
		Button button = Host.Button(name, hud, () => powerUps.UsePowerUp(name));
		amount = Host.Add<Text>(name + "Amount", button.gameObject).gameObject;
		return button;
	}

	/// <summary>A building of the game data: its sprite, collider, health, damage stages and the slime that eats it.</summary>
	static GameObject Building(string id)
	{
		// Each building prefab is named by its game-data id and carries a sprite, a 2D box
		// collider, health, and a SlimeEat that links back to it. The DamageStages children,
		// Damage1 to Damage3, start inactive and fill DmgAnimations in that order, so index 0
		// holds Damage1.
		Targetable building = Host.Add<Targetable>(id);
		GameObject go = building.gameObject;
		building.sprite = go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		building.Heatlh = Health(go);
		building.slimeEat = go.AddComponent<SlimeEat>();
		building.slimeEat.building = building;
		building.slimeEat.eatingSoundName = SceneValues.EatingSound;
		building.DmgAnimations = new List<GameObject>();
		for (int i = 1; i <= SceneValues.DamageStages; i++)
		{
			GameObject stage = Host.Add<SpriteRenderer>("Damage" + i, go).gameObject;
			stage.SetActive(false);
			building.DmgAnimations.Add(stage);
		}
		return go;
	}

	static BuildingHealth Health(GameObject go)
	{
		BuildingHealth health = go.AddComponent<BuildingHealth>();
		health.MaxValue = SceneValues.BuildingHealth;
		return health;
	}

	/// <summary>
	/// Host.Prefab fills the prefab's blanks, registers it so BuildScene does not blank it a second
	/// time, and makes it an asset that Instantiate copies.
	/// </summary>
	static void Pool(ObjectPools pools, GameObject prefab, int count)
	{
		pools.prefabs.Add(Host.Prefab(prefab));
		pools.counts.Add(count);
	}
}
