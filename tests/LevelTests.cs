/*
 * Plays levels in the Level1 scene through the host and checks waves, kills, scores, panels and
 * the saved file. Tests drive them by taps at world positions, sent messages, power-up clicks and
 * direct Detonate calls. Play opens a level the way the world map does. Its setup action runs
 * after the game boots and before the level resets, so a test can change player data that the
 * level then reads. Active reads the live objects of an object pool, which is how tests find
 * slimes, drones and shields. The screen size given to Play decides the HUD layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	static GameManager Game { get { return GameManager.Instance; } }

	/// <summary>Opens a level as the world map does: the game reset, the level set, Level1 loaded.</summary>
	static void Play(string level, Action setup = null, int width = 1280, int height = 720)
	{
		TestGame.Start(false, width, height);
		// Runs on the freshly booted player data, before Reset and the level load.
		setup?.Invoke();
		Game.Reset();
		Game.SetLevel(level);
		TestGame.Do("load Level1", "wait 0.1");
	}

	static List<GameObject> Active(string pool)
	{
		// Pooled objects stay in their list when inactive, so only active ones count as in play.
		return ObjectPools.Instance.dictList[pool].Where(go => go.activeSelf).ToList();
	}

	static void TapAt(Vector3 world)
	{
		Vector3 pixel = Camera.main.WorldToScreenPoint(world);
		// Invariant formatting keeps a dot as the decimal sign whatever the machine's culture, so
		// the host reads the pixel numbers right. The 0.8 second wait lets the tap's effect land
		// before the next check.
		TestGame.Do(FormattableString.Invariant($"tap {pixel.x} {pixel.y}"), "wait 0.8");
	}

	static string Text(string name) { return TestGame.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void ACityIsWonByTapsAndShowsItsCutSceneThenTheResults()
	{
		Play("NewYork");
		// Taps the first live slime until the level ends, waiting whenever none is out; 40 rounds
		// bound the loop.
		for (int i = 0; i < 40 && Game.IsPlaying; i++)
		{
			List<GameObject> slimes = Active("Slime");
			if (slimes.Count > 0) TapAt(slimes[0].transform.position); else TestGame.Do("wait 0.1");
		}
		Assert.True(Game.HasWon);
		// NewYork ends after three waves with nine slimes killed in all.
		Assert.Equal(3, Game.waveCounter);
		Assert.Equal(9, Game.slimesKilled);
		Assert.Contains("[sound] missileLaunching", TestGame.Output);
		Assert.True(TestGame.Find("CutScene").activeSelf);
		TestGame.Do("click Continue");
		Assert.True(TestGame.Find("ResultPanel").activeSelf);
		// The saved file marks the drone cut scene as seen, so the retry below skips it.
		Assert.Contains("\"showDroneCS\":false", File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json")));

		// the cut scene shows once
		TestGame.Do("click RetryLevel", "wait 0.1");
		for (int wave = 0; wave < 3; wave++)
		{
			PowerUpsManager.Instance.Detonate();
			TestGame.Do("wait 0.1");
		}
		Assert.True(Game.HasWon);
		Assert.False(TestGame.Find("CutScene").activeSelf);
		Assert.True(TestGame.Find("ResultPanel").activeSelf);
	}

	[Fact]
	public void SlimesEatTheBuildingsAndTheLossShowsTheResults()
	{
		Play("NewYork");
		GameObject building = LevelManager.Instance.buildingsInLevel[0];
		// Fifteen seconds with no taps let the slimes destroy the first building, while the level
		// keeps playing during the eating animation.
		TestGame.Do("wait 15");
		Assert.True(building.GetComponent<Targetable>().destroyed);
		Assert.True(Game.IsPlaying);
		Assert.True(building.GetComponent<SlimeEat>().animator.GetBool("SlimeEat"));
		Assert.True(building.GetComponent<Targetable>().DmgAnimations.All(stage => stage.activeSelf));
		// the level is lost once the eating animation ends
		TestGame.Do("send Bldg1 FadeoutEnd", "send Bldg1 Destroyed");
		Assert.False(Game.IsPlaying);
		Assert.False(Game.HasWon);
		Assert.Empty(LevelManager.Instance.buildingsInLevel);
		Assert.False(building.activeSelf);
		Assert.False(TestGame.Find("CutScene").activeSelf);
		Assert.True(TestGame.Find("ResultPanel").activeSelf);
		// No building survived, so the count reads 0.
		Assert.Equal("0", Text("buildingSavedValue"));
	}

	[Fact]
	public void PowerUpsAreSpentAndTheirAnimationsResumePlay()
	{
		Play("NewYork", () =>
		{
			// Each power-up is unlocked with a stock of one, so a second use finds none.
			foreach (PlayerPowerupData powerUp in Game._playerData.myPowerups.Values)
			{
				powerUp.locked = false;
				powerUp.amount = 1;
			}
		});
		// The second Nuke click has no stock left: kills stay at the first blast's 3 and the shown
		// stock is 0.
		TestGame.Do("click Nuke", "click Nuke");
		Assert.Equal(3, Game.slimesKilled);
		Assert.Equal("0", Text("NukeAmount"));
		TestGame.Do("wait 0.1", "click Freeze");
		Vector3 frozenAt = Active("Slime")[0].transform.position;
		TestGame.Do("wait 1");
		Assert.True(Game.freezing);
		// While freezing, the slime stays where it was.
		Assert.Equal(frozenAt, Active("Slime")[0].transform.position);
		TestGame.Do("send Freezing AnimationFinished", "wait 0.5");
		Assert.False(Game.freezing);
		Assert.False(TestGame.Find("Freezing").activeSelf);
		// Once the Freezing animation ends and half a second passes, slimes move again.
		Assert.NotEqual(frozenAt, Active("Slime")[0].transform.position);
		foreach (string power in new[] { "Drone", "Shield" })
		{
			TestGame.Do("click " + power);
			// Using a power-up freezes play until its animation finishes.
			Assert.True(Game.frozen && (Game.droning || Game.shielding));
			TestGame.Do("send " + (power == "Drone" ? "Droning" : "Shielding") + " AnimationFinished");
			Assert.False(Game.frozen || Game.droning || Game.shielding);
			Assert.Single(Active(power));
			// the drone blasts the slimes at the city on its way; the shield keeps bites off the building
			Targetable building = LevelManager.Instance.buildingsInLevel[0].GetComponent<Targetable>();
			List<GameObject> slimes = Active("Slime");
			Assert.NotEmpty(slimes);
			// With every slime on the building, the 4 second wait settles the outcome: all are
			// killed by the drone, or the shield keeps the building's health at its maximum.
			slimes.ForEach(slime => slime.transform.position = building.transform.position);
			int killed = Game.slimesKilled;
			TestGame.Do("wait 4");
			if (power == "Drone")
			{
				Assert.Empty(Active("Drone"));
				// E.g. with 3 kills before and 2 slimes moved, the count must reach 5.
				Assert.Equal(killed + slimes.Count, Game.slimesKilled);
			}
			else
			{
				Assert.Single(Active("Shield"));
				Assert.Equal(building.Heatlh.MaxValue, building.Heatlh.Value);
			}
		}
	}

	[Fact]
	public void ASiloKeepsItsReloadWhileEveryMissileIsInFlight()
	{
		Play("NewYork");
		ObjectPools.Instance.dictList["newsilomissile"].ForEach(missile =>
		{
			// Every pooled silo missile is launched toward a far point, so none is free for the
			// tap below.
			missile.GetComponent<SiloMissile>().Init(new Vector3(100, 0, 0));
			missile.SetActive(true);
		});
		TestGame.Do("wait 2", "tap 640 500");
		// Tapping with no missile free must not throw, and every silo still reports it can fire.
		Assert.DoesNotContain("Exception", TestGame.Output);
		Assert.All(Active("silo1biped"), silo => Assert.True(silo.GetComponent<Silo>().CanFire));
	}

	[Fact]
	public void PauseResumeRetryAndQuit()
	{
		Play("Paris");
		// The tap while paused must not fire a missile.
		TestGame.Do("key Escape", "tap 640 500");
		Assert.Equal(0, Time.timeScale);
		Assert.True(TestGame.Find("PausePanel").activeSelf);
		Assert.DoesNotContain("[sound] missileLaunching", TestGame.Output);
		// Retry from the pause panel restores normal time and restarts the same level.
		TestGame.Do("click Resume", "click Pause", "click Retry", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Paris", Game.GetLevel());
		Assert.True(Game.IsPlaying);
		TestGame.Do("key Escape", "click QuitLevel");
		Assert.Equal("WorldMap", SceneManager.GetActiveScene().name);
		// In the End scene, Escape enables the pause canvas.
		TestGame.Do("load End", "key Escape");
		Assert.True(TestGame.Find("PauseCanvas").GetComponent<Canvas>().enabled);
		TestGame.Do("click Resume");
		Assert.Equal(1, Time.timeScale);
		TestGame.Do("key Escape", "click Quit");
		Assert.True(EngineHost.QuitRequested);
	}

	[Theory]
	[InlineData(1024, 768, "4:3", 0.84f, 1.54f)]
	[InlineData(1280, 720, "16:9", 1.9f, -1.29f)]
	public void TheHudTakesItsPlaceByAspectRatio(int width, int height, string ratio, float x, float y)
	{
		Play("NewYork", null, width, height);
		Assert.Contains(ratio, TestGame.Output);
		Assert.Equal(new Vector3(x, y, 0), TestGame.Find("HUD").transform.localPosition);
	}

	[Fact]
	public void ABlastCountsCombosStreaksAndCloseSavesAndCollectsGold()
	{
		Play("NewYork");
		List<GameObject> slimes = Active("Slime");
		slimes.ForEach(slime => slime.GetComponent<BaseSlime>().Freeze());
		Vector3 spot = new Vector3(0, 1, 0);
		slimes[0].transform.position = slimes[1].transform.position = spot;
		GameObject gold = ObjectPools.Instance.GetPooledObject("GoldSlime");
		gold.GetComponent<GoldSlime>().Init(slimes[2]);
		gold.transform.position = spot;
		gold.SetActive(true);
		// Host.Show lists objects by screen pixel; the gold slime at world (0, 1, 0) sits at 640
		// by 460 on the 1280 by 720 screen.
		Assert.Contains("GoldSlime at 640 460", Host.Show());
		TapAt(spot);
		// One tap hitting two slimes counts one double combo and shows x2. The gold slime on the
		// same spot adds one gold to the run and to the saved prizes.
		Assert.Equal(1, Game.combo2);
		Assert.Equal("x2", Text("comboText"));
		Assert.Equal(1, Game.goldCollected);
		Assert.Equal(1, Game._playerData.myPrizes["GoldSlime"].amount);
		Assert.Equal("1", Text("goldText"));
		BaseSlime last = slimes[2].GetComponent<BaseSlime>();
		// One unit above its building counts as a close save.
		last.transform.position = last.building.transform.position + Vector3.up;
		TapAt(last.transform.position);
		Assert.Equal(1, Game.closeSaves);
		// Two hits in a row make a streak of 2.
		Assert.Equal("2", Text("streakText"));
		// A tap on empty ground is a miss and breaks the streak, so the next hit starts again at 1
		// while the longest streak stays 2.
		TapAt(new Vector3(5, -3, 0));
		GameObject next = Active("Slime")[0];
		next.GetComponent<BaseSlime>().Freeze();
		next.transform.position = new Vector3(5, -2, 0);
		TapAt(next.transform.position);
		Assert.Equal("1", Text("streakText"));
		Assert.Equal(2, Game.longestStreak);
	}

	[Fact]
	public void DamageStagesSplitTheHealthEvenly()
	{
		Play("NewYork");
		// Only Bldg1 belongs to the level; Bldg2 is present but shows its outline sprite.
		Assert.Equal(new[] { "Bldg1" }, LevelManager.Instance.buildingsInLevel.Select(b => b.name));
		Targetable outline = TestGame.Find("Bldg2").GetComponent<Targetable>();
		Assert.Same(outline.outline, outline.sprite.sprite);
		Targetable building = LevelManager.Instance.buildingsInLevel[0].GetComponent<Targetable>();
		foreach (string shown in new[] { "000", "001", "011", "111" })
		{
			// Each 20-point hit lights one more damage stage, filling from the last stage
			// backward: 000, 001, 011, then 111.
			building.TakeDamage(20);
			Assert.Equal(shown, string.Concat(building.DmgAnimations.Select(stage => stage.activeSelf ? 1 : 0)));
		}
	}

	[Fact]
	public void WavesEndALevelOnceInfiniteCountsThemAndTutorialsHaveTheirOwn()
	{
		Play("NewYork");
		for (int wave = 1; wave <= 3; wave++)
		{
			Assert.True(Game.IsPlaying);
			PowerUpsManager.Instance.Detonate();
			TestGame.Do("wait 0.1");
			Assert.Equal(wave, Game.waveCounter);
		}
		Assert.True(Game.HasWon);
		Assert.True(Game.maxWaveDuration > 0);
		// Damage after a win leaves the win in place.
		LevelManager.Instance.buildingsInLevel[0].GetComponent<Targetable>().TakeDamage(100);
		Assert.True(Game.HasWon);

		Play("Infinite");
		// Infinite keeps playing after four waves; once its building falls, the buildings-saved
		// field shows the wave count, 4.
		for (int wave = 0; wave < 4; wave++)
		{
			PowerUpsManager.Instance.Detonate();
			TestGame.Do("wait 0.1");
		}
		Assert.True(Game.IsPlaying);
		LevelManager.Instance.buildingsInLevel[0].GetComponent<Targetable>().TakeDamage(100);
		TestGame.Do("send Bldg1 Destroyed");
		Assert.False(Game.HasWon);
		Assert.Equal("4", Text("buildingSavedValue"));

		Play("Tutorial2");
		// Tutorial2 counts one wave from a Detonate, yet sends no further slimes and keeps
		// playing.
		PowerUpsManager.Instance.Detonate();
		TestGame.Do("wait 1");
		Assert.Equal(1, Game.waveCounter);
		Assert.True(Game.IsPlaying);
		Assert.Empty(Active("Slime"));

		Play("Tutorial1");
		// Tutorial1 spawns no slimes on its own within the first second.
		TestGame.Do("wait 1");
		Assert.Empty(Active("Slime"));
	}
}
