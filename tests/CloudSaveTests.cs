/*
 * Drives cloud saving end to end through the host. Each test opens the world map with Map, builds
 * a cloud copy with Cloud, then sends messages or clicks. It then checks the player data, the slot
 * file and the shown panels. Cloud starts from the bytes the game itself would upload, so a cloud
 * copy differs from local progress only by the change a test applies. Play runs a level wave by
 * wave through the nuke power-up's Detonate. The tests share static game singletons and one slot
 * path, which is why each begins with Map.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class CloudSaveTests
{
	static GameManager Game { get { return GameManager.Instance; } }

	/// <summary>
	/// The file cloud saves land in, under the persistent data folder; tests read it to check an
	/// upload and write it to set what a load will find.
	/// </summary>
	static string Slot { get { return Path.Combine(Application.persistentDataPath, "PlayGamesSaves", "savefile"); } }

	static bool Shown(string name) { return TestGame.Find(name).activeSelf; }

	/// <summary>A new run of the game (Play Games not set up yet) opened on the world map.</summary>
	static void Map()
	{
		TestGame.Start();
		// The flag is private and static, so reflection clears it to make the manager set up Play
		// Games as on a first run.
		typeof(SocialMediaManager).GetField("IsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		// Turned off so the world map opens without the tutorial.
		Player.showTutorial = false;
		TestGame.Do("load WorldMap", "wait 0.1");
	}

	/// <summary>Puts the local progress, changed, in the cloud slot.</summary>
	static void Cloud(Action<PlayerData> change)
	{
		// Round-trips the game's own upload bytes through JSON, so the copy carries every local
		// field. For example, changing only Paris's locked flag leaves the slot equal to local
		// progress apart from that flag.
		PlayerData cloud = JsonConvert.DeserializeObject<PlayerData>(Encoding.Default.GetString(MainManager.Instance.ToBytes()));
		change(cloud);
		File.WriteAllText(Slot, JsonConvert.SerializeObject(cloud));
	}

	static void Play(string level, int waves)
	{
		Game.Reset();
		Game.SetLevel(level);
		TestGame.Do("load Level1", "wait 0.1");
		for (int i = 0; i < waves; i++)
		{
			// Each Detonate clears the current wave, and the short wait lets the next wave come
			// in.
			PowerUpsManager.Instance.Detonate();
			TestGame.Do("wait 0.1");
		}
	}

	[Fact]
	public void TheMapSignsInAutosavesAndQuickLoadsTheCloudProgress()
	{
		Map();
		Assert.True(Social.localUser.authenticated);
		TestGame.Do("send MainManager Save");
		// Once signed in, a save uploads exactly the bytes ToBytes builds.
		Assert.Equal(MainManager.Instance.ToBytes(), File.ReadAllBytes(Slot));

		Cloud(p => p.myCities["Paris"].locked = false);
		// A cloud copy that differs from local progress raises the load prompt.
		TestGame.Do("send SocialMediaManager CheckForSaveFile");
		Assert.True(Shown("LoadConfirmation"));
		TestGame.Do("click LoadYes");
		Assert.False(Shown("LoadConfirmation"));
		Assert.False(Player.myCities["Paris"].locked);
		// With the prompt flag cleared, checking again shows no prompt.
		Assert.False(Player.showLoadPrompt);
		TestGame.Do("send SocialMediaManager CheckForSaveFile");
		Assert.False(Shown("LoadConfirmation"));
	}

	[Fact]
	public void OverwriteKeepsTheLocalProgressAndTheCloudLoadTakesThePickedSave()
	{
		Map();
		Cloud(p => p.myCities["Paris"].locked = false);
		// Declining the load keeps local Paris locked and overwrites the slot with the local
		// bytes.
		TestGame.Do("send SocialMediaManager CheckForSaveFile", "click LoadNo");
		Assert.False(Shown("LoadConfirmation"));
		Assert.True(Player.myCities["Paris"].locked);
		Assert.Equal(MainManager.Instance.ToBytes(), File.ReadAllBytes(Slot));

		Cloud(p => p.myCities["Paris"].locked = false);
		// The explicit cloud load takes the slot as written, with no prompt.
		TestGame.Do("click CloudLoad");
		Assert.False(Player.myCities["Paris"].locked);
	}

	[Fact]
	public void DeleteAsksFirstThenClearsTheSlot()
	{
		Map();
		TestGame.Do("send MainManager Save", "click CloudDelete");
		Assert.True(Shown("DeleteConfirmation"));
		TestGame.Do("click DeleteYes");
		Assert.False(Shown("DeleteConfirmation"));
		Assert.False(MainManager.Instance.softLoadingPanel.activeSelf);
		// Deleting removes the slot's metadata file and leaves the slot itself empty rather than
		// missing; the cloud text then reads CloudNoSave.
		Assert.False(File.Exists(Slot + ".meta"));
		Assert.Empty(File.ReadAllBytes(Slot));
		Assert.Equal(LanguageManager.Instance.GetText("CloudNoSave"), TestGame.Find("cloudText").GetComponent<Text>().text);
	}

	[Fact]
	public void LevelsReportAchievementsAndTheInfiniteScore()
	{
		Map();
		Play("Infinite", 10);
		Game.goldCollected = 4;
		LevelManager.Instance.buildingsInLevel[0].GetComponent<Targetable>().TakeDamage(100);
		TestGame.Do("send Bldg1 Destroyed", "send ResultPanel FrontPaperFlipAnimationFinished");
		Assert.Contains("achievement ACHIEVEMENT_SLIME_EATER_ID +" + Game.slimesKilled + " ", TestGame.Output);
		// The trailing space keeps +4 from matching a longer number such as +40.
		Assert.Contains("achievement ACHIEVEMENT_GOLD_SLIME_COLLECTOR_ID +4 ", TestGame.Output);
		// Ten Infinite waves complete the ten-wave achievement and report nothing for twenty.
		Assert.Contains("achievement ACHIEVEMENT_INFINITE_10_ID at 100%", TestGame.Output);
		Assert.DoesNotContain("ACHIEVEMENT_INFINITE_20_ID", TestGame.Output);
		// The leaderboard gets the same score the results panel shows as the high score.
		Assert.Contains("leaderboard LEADERBOARD_ID_PLACEHOLDER score " + TestGame.Find("highScoreValue").GetComponent<Text>().text + " ", TestGame.Output);

		Play("NewYork", 3);
		TestGame.Do("click Continue");
		Assert.Contains("achievement ACHIEVEMENT_CITY_SAVIOR_ID +1 ", TestGame.Output);
	}

	[Fact]
	public void AnOlderSaveLosesTrailerWhileAnUnknownCityIsSkipped()
	{
		Map();
		// Set on the local data only, so the load can be checked to leave it alone.
		Player.myCities["NewYork"].perfect = true;
		Cloud(p =>
		{
			// Version 0 marks the copy as an older save, which makes the load drop the Trailer
			// city.
			p.version = 0;
			p.myCities["Paris"].locked = false;
			p.myCities["Paris"].perfect = true;
			p.myCities["Trailer"] = new PlayerCityData();
		});
		TestGame.Do("click CloudLoad");
		Assert.False(Player.myCities["Paris"].locked);
		Assert.False(Player.myCities.ContainsKey("Trailer"));
		// perfect is never merged: the reset touches only the cloud copy.
		Assert.False(Player.myCities["Paris"].perfect);
		Assert.True(Player.myCities["NewYork"].perfect);

		Cloud(p =>
		{
			p.myCities["Trailer"] = new PlayerCityData();
			p.myPowerups["Nuke"].amount = 99;
		});
		// Raised by hand so that CheckForSaveFile shows the prompt again after the earlier load.
		Player.showLoadPrompt = true;
		TestGame.Do("send SocialMediaManager CheckForSaveFile", "click LoadYes");
		Assert.False(MainManager.Instance.softLoadingPanel.activeSelf);
		// At the current version the unknown Trailer city is skipped, while the Nuke stock from
		// the same copy is still taken.
		Assert.False(Player.myCities.ContainsKey("Trailer"));
		Assert.Equal(99, Player.myPowerups["Nuke"].amount);
	}
}
