/*
 * Checks the game's data from the first start: a fresh save's defaults, the Splash and language
 * path into the first scene, saving and reloading across starts, and sounds looked up by name.
 * Each test calls Start, which gives it a new save folder unless keepSave is passed, so data from
 * one test does not reach the next.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

public class DataTests
{
	[Fact]
	public void StartLoadsNewPlayerThenSplashOpensMainMenu()
	{
		TestGame.Start();
		GameData game = GameManager.Instance._gameData;
		foreach (KeyValuePair<string, CityData> city in game.cities)
		{
			PlayerCityData mine = Player.myCities[city.Key];
			// Only NewYork begins unlocked; every other city in the game data starts locked.
			Assert.Equal(city.Key != "NewYork", mine.locked);
			Assert.Equal(city.Value.hidden, mine.hidden);
			Assert.Equal("rainy", mine.weather);
			Assert.True(Player.myBuildings[city.Value.beatenPrize].locked);
			// A new city counts all but one of its buildings as unlocked, e.g. 4 in total gives 3
			// unlocked.
			Assert.Equal(mine.totalBuildings - 1, mine.unlockedBuildings);
		}
		Assert.True(Player.myPowerups["Nuke"].amount > 0);
		Assert.True(Player.myPowerups["Drone"].locked);
		Assert.All(Player.myMissions.Values, m => Assert.False(m.active));
		TestGame.Do("send Splash AnimationFinished");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.NotNull(TestGame.Find("MainMenu"));
	}

	[Fact]
	public void LanguageChoiceStartsTutorialInThatLanguage()
	{
		TestGame.Start();
		// Picking a language on a first run goes straight to the first tutorial level.
		TestGame.Do("send Splash AnimationFinished", "send MainMenu SetLanguage Spanish", "wait 0.1");
		Assert.Equal("Level1", SceneManager.GetActiveScene().name);
		Assert.Equal("Tutorial1", GameManager.Instance.GetLevel());
		// The save on disk already records that the tutorial is to be shown.
		Assert.Contains("\"showTutorial\":true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json")));
		Assert.Equal(LanguageManager.Instance.GetText("tutorialDialog1"), UnityEngine.Object.FindObjectOfType<Tutorial1Manager>().dialog.text);
		// Spanish texts are in use, e.g. the NewYork key gives Nueva York.
		Assert.Equal("Nueva York", LanguageManager.Instance.GetText("NewYork"));
	}

	[Fact]
	public void ProgressAndLanguageLastToTheNextStart()
	{
		TestGame.Start();
		// The one-second wait lets the playing time grow above zero before saving.
		TestGame.Do("send Splash AnimationFinished", "send MainMenu SetLanguage Spanish", "wait 1");
		Player.myPrizes["GoldSlime"].amount = 120;
		Player.myCities["Toronto"].locked = false;
		MainManager.Instance.Save();
		float played = Player.playingTime;
		Assert.True(played > 0);

		// keepSave reuses the same persistent data path, so this start reads the save just
		// written.
		TestGame.Start(keepSave: true);
		Assert.Equal(120, Player.myPrizes["GoldSlime"].amount);
		Assert.False(Player.myCities["Toronto"].locked);
		// The saved playing time comes back unchanged.
		Assert.Equal(played, Player.playingTime);
		Assert.Equal("Nueva York", LanguageManager.Instance.GetText("NewYork"));
		// The upload bytes built from the reloaded data carry the same gold count.
		PlayerData cloud = JsonConvert.DeserializeObject<PlayerData>(System.Text.Encoding.Default.GetString(MainManager.Instance.ToBytes()));
		Assert.Equal(120, cloud.myPrizes["GoldSlime"].amount);
	}

	[Fact]
	public void SoundsAndMusicPlayByName()
	{
		TestGame.Start();
		// Adds a SlimeEat component on an object named Eater so its bite and burp sounds can be
		// sent to it.
		Host.Add<SlimeEat>("Eater");
		TestGame.Do("send SFXManager PlayClip Applause", "send MusicManager PlayMusicClip HeroTheme",
			"send Eater PlayWideBiteSound", "send Eater PlayWideBurpSound", "send SFXManager PlayClip Nothing");
		foreach (string sound in new[] { "Applause", "HeroTheme", "WideBite", "WideBurp" })
			Assert.Contains("[sound] " + sound, TestGame.Output);
		// An unknown clip name prints a warning and plays nothing.
		Assert.Contains("Warning: No sound named Nothing", TestGame.Output);
		Assert.DoesNotContain("[sound] Nothing", TestGame.Output);
	}
}
