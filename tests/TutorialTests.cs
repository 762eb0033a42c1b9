/*
 * Drives the three tutorial stages and the pause-menu skip through the TestGame harness, which
 * runs scripted commands (send, click, tap, key, wait, load) and logs sounds to Output. Each test
 * calls TestGame.Start first. It then reaches its stage either through the splash and language
 * menu, or by resetting GameManager and setting the level to Tutorial2 before loading Level1. The
 * checks read tutorial manager fields, the active flags of named objects, dialog text compared
 * against Text lookups, and the positions of pooled slimes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class TutorialTests
{
	/// <summary>
	/// A getter, so every read fetches GameManager.Instance again and sees the instance that exists
	/// after the current test's Start.
	/// </summary>
	static GameManager Game { get { return GameManager.Instance; } }

	/// <summary>
	/// Only active pooled slimes are included, so an empty array means every slime in the pool is
	/// inactive; comparing two snapshots with Assert.Equal checks positions element by element in
	/// pool order.
	/// </summary>
	static Vector3[] Slimes() { return ObjectPools.Instance.dictList["Slime"].Where(s => s.activeSelf).Select(s => s.transform.position).ToArray(); }

	[Fact]
	public void IntroShowsNewspapersAndTenDialogsThenTheLevelTutorial()
	{
		TestGame.Start();
		TestGame.Do("send Splash AnimationFinished", "send MainMenu SetLanguage English");
		Tutorial1Manager intro = TestGame.Find("Tutorial1Panel").GetComponent<Tutorial1Manager>();
		Assert.True(intro.newspaper1.activeSelf);
		TestGame.Do("send Tutorial1Panel Newspaper1Finished", "send Tutorial1Panel Newspaper2Finished", "send Tutorial1Panel Newspaper3Finished");
		Assert.False(intro.newspaper3.activeSelf);
		Assert.True(intro.flyingPanel.activeSelf);
		Assert.Contains("[sound] HeroTheme", TestGame.Output);
		// Before click i the dialog must read tutorialDialog i, so ten clicks walk from dialog 1
		// to dialog 10, and the tenth click closes the intro and sets the level to Tutorial2.
		for (int i = 1; i <= 10; i++)
		{
			Assert.Equal(Text("tutorialDialog" + i), intro.dialog.text);
			TestGame.Do("click Tutorial1Next");
		}
		Assert.Equal("Tutorial2", Game.GetLevel());
		Assert.False(TestGame.Find("Tutorial1Panel").activeSelf);
		Assert.True(TestGame.Find("Tutorial2Panel").activeSelf);
	}

	[Fact]
	public void LevelTutorialShootsFreezesNukesAndWins()
	{
		TestGame.Start();
		Game.Reset();
		Game.SetLevel("Tutorial2");
		// NextStep takes the step index explicitly, so the test can jump straight to a step
		// instead of playing up to it.
		TestGame.Do("load Level1", "wait 0.1", "send Tutorial2Panel NextStep 0");
		Tutorial2Manager tutorial = Tutorial2Manager.Instance;
		Assert.False(tutorial.blockTouch);
		Assert.Equal(Text("tutorialDialog11"), tutorial.dialog.text);
		// step 2 waits for a shot: the tap gives step 3 and fires nothing while touch is blocked
		TestGame.Do("send Tutorial2Panel NextStep 1", "send Tutorial2Panel NextStep 2", "tap 640 500");
		Assert.True(tutorial.fireShot && tutorial.pointer.activeSelf);
		Assert.Equal(Text("tutorialDialog14"), tutorial.dialog.text);
		Assert.DoesNotContain("[sound] missileLaunching", TestGame.Output);
		// The snapshot is taken while fireShot is set; it still matches after one second, which
		// shows the slimes stay frozen during this step.
		Vector3[] frozen = Slimes();
		TestGame.Do("wait 1");
		Assert.Equal(frozen, Slimes());
		// step 4's shot lands 4 units below the slime and misses it: no gold slime calls step 5
		TestGame.Do("send Tutorial2Panel NextStep 4", "wait 1", "send Tutorial2Panel NextStep 5");
		Assert.Contains("[sound] missileLaunching", TestGame.Output);
		// Once the step 4 shot has been fired, the slimes move again and no longer match the
		// frozen snapshot.
		Assert.NotEqual(frozen, Slimes());
		Assert.True(tutorial.pointer2.activeSelf);
		Assert.Equal(Text("tutorialDialog16"), tutorial.dialog.text);
		TestGame.Do("send Tutorial2Panel NextStep 6", "click Tutorial2Next", "click Tutorial2Next");
		Assert.True(tutorial.fireVolley);
		Assert.Equal(Text("tutorialDialog19"), tutorial.dialog.text);
		// The tap while fireVolley is set clears the flag and brings up the third pointer.
		TestGame.Do("tap 640 500");
		Assert.True(tutorial.pointer3.activeSelf);
		Assert.False(tutorial.fireVolley);
		TestGame.Do("click Tutorial2Next", "wait 1");
		// One second after the next click no regular slime is active, and at least one gold slime
		// is active in its own pool.
		Assert.Empty(Slimes());
		Assert.Contains(ObjectPools.Instance.dictList["GoldSlime"], g => g.activeSelf);
		TestGame.Do("send Tutorial2Panel NextStep 11", "click Tutorial2Next", "click Tutorial2Next");
		Assert.True(Game.HasWon);
		Assert.False(TestGame.Find("Tutorial2Panel").activeSelf);
		Assert.True(TestGame.Find("ResultPanel").activeSelf);
		Assert.Equal(Text("City"), TestGame.Find("cityName").GetComponent<Text>().text);
	}

	[Fact]
	public void ResultsTutorialPointsAtTheTallyThenCloses()
	{
		TestGame.Start();
		Game.Reset();
		Game.SetLevel("Tutorial2");
		TestGame.Do("load Level1", "wait 0.1");
		// Sending NextStep 0 through 13 in order runs the whole level tutorial without taps; the
		// two ResultPanel events sent next bring up the results tutorial.
		for (int step = 0; step <= 13; step++) TestGame.Do("send Tutorial2Panel NextStep " + step);
		TestGame.Do("send ResultPanel OnIntroAnimationFinished", "send ResultPanel FrontPaperFlipAnimationFinished");
		Tutorial3Manager tutorial = TestGame.Find("Tutorial3Panel").GetComponent<Tutorial3Manager>();
		Assert.True(tutorial.gameObject.activeSelf);
		Assert.Equal(1, Game._playerData.myPrizes["GoldSlime"].amount);
		// Entry i pairs with dialog 23+i: dialogs 23 and 24 have no pointer and null passes the
		// check, while dialogs 25 to 28 expect the combos, close saves, gold earned and next
		// pointers in that order.
		GameObject[] pointers = { null, null, tutorial.combosPointer, tutorial.closeSavesPointer, tutorial.goldEarnedPointer, tutorial.nextPointer };
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(Text("tutorialDialog" + (23 + i)), tutorial.dialog1.text);
			Assert.True(pointers[i] == null || pointers[i].activeSelf);
			TestGame.Do("click Tutorial3Next");
		}
		Assert.False(tutorial.gameObject.activeSelf);
	}

	[Fact]
	public void SkipFromPauseGoesToTheMapWithTheTutorialOffAndSaved()
	{
		TestGame.Start();
		// Escape on the intro pauses the game, which a timeScale of 0 confirms.
		TestGame.Do("send Splash AnimationFinished", "send MainMenu SetLanguage English", "key Escape");
		Assert.Equal(0, Time.timeScale);
		TestGame.Do("click SkipToWorld");
		Assert.Equal("WorldMap", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.IsPlaying);
		Assert.False(Game._playerData.showTutorial);
		// The save file under persistentDataPath must already hold showTutorial false as JSON, so
		// skipping writes the save and does not only change memory.
		Assert.Contains("\"showTutorial\":false", File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json")));
	}
}
