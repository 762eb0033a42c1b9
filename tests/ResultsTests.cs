/*
 * Runs whole levels to their results and checks the tallied score, the weather the city earns, the
 * unlocks and the gold paid. Play clears waves with the nuke and can first move slimes next to
 * their building to earn close saves. Results sends the results panel's animation messages and
 * waits for the tally. Start is called once per test, so repeated Play calls build on the same
 * save.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class ResultsTests
{
	/// <summary>Plays a level from its start, the nuke clearing each wave; the first closeWaves waves are
	/// nuked once their slimes stand close to their building.</summary>
	static void Play(string level, int nukes, int closeWaves = 0)
	{
		// Turns off the drone cut scene so a win goes straight to the results.
		Player.showDroneCS = false;
		// One nuke per wave, e.g. 3 for NewYork's three waves.
		Player.myPowerups["Nuke"].amount = nukes;
		GameManager.Instance.Reset();
		GameManager.Instance.SetLevel(level);
		Do("load Level1", "wait 0.1");
		for (int i = 0; i < nukes; i++)
		{
			if (i < closeWaves)
				foreach (BaseSlime slime in Object.FindObjectsOfType<BaseSlime>()) slime.transform.position = slime.building.transform.position + Vector3.up;
			Do("click Nuke", "wait 0.2");
		}
	}

	/// <summary>The results' animation events up to the tallied back page.</summary>
	static void Results()
	{
		Do("send ResultPanel OnIntroAnimationFinished", "send ResultPanel FrontPaperFlipAnimationFinished", "wait 2");
	}

	static string Shown(string name) { return Find(name).GetComponent<Text>().text; }

	[Fact]
	public void AWonCityTalliesItsScoreSetsTheWeatherAndPaysGoldByTheRules()
	{
		Start();
		Play("NewYork", 3);
		Results();
		// A plain three-wave win tallies 545 and earns cloudy weather.
		Assert.Equal("545", Shown("totalScoreValue"));
		Assert.Equal("cloudy", Player.myCities["NewYork"].weather);
		Assert.True(Player.myCities["NewYork"].beaten);
		Assert.False(Player.myCities["Toronto"].locked);
		Assert.Equal(30, Player.myPrizes["GoldSlime"].amount);
		Assert.True(Find("NextLevel").activeSelf);
		Do("send ResultPanel HoldDownWeather");
		// Holding the weather down shows the next threshold, a score of 700.
		Assert.Equal(string.Format(Text("ScoreOf"), "700"), Shown("weatherPartlyThreshold"));
		Do("send ResultPanel HoldUpWeather", "click RetryLevel");
		Play("NewYork", 3);
		Results();
		// The same win again pays 6 more gold, bringing the total to 36.
		Assert.Equal(36, Player.myPrizes["GoldSlime"].amount);

		// six close saves make it partly, nine sunny, and sunny unlocks the city's prize building
		Do("click RetryLevel");
		Play("NewYork", 3, 2);
		Results();
		// Two close waves add 300 points, 50 for each of six close saves, reaching 845 and partly
		// weather, and pay 9 gold.
		Assert.Equal("845", Shown("totalScoreValue"));
		Assert.Equal("partly", Player.myCities["NewYork"].weather);
		Assert.Equal(45, Player.myPrizes["GoldSlime"].amount);
		Do("click RetryLevel");
		Play("NewYork", 3, 3);
		Results();
		Do("send WeatherBox AnimationFinished", "send ResultPanel RevealBuilding");
		// Three close waves reach 995 and sunny, pay 12 more gold and unlock Bldg2.
		Assert.Equal("995", Shown("totalScoreValue"));
		Assert.Equal("sunny", Player.myCities["NewYork"].weather);
		Assert.Equal(57, Player.myPrizes["GoldSlime"].amount);
		Assert.False(Player.myBuildings["Bldg2"].locked);
		Do("load End");
		Assert.Contains("You Won!", EngineHost.Gui);
		Do("click Return to WorldMap");
		Assert.Equal("WorldMap", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// Returning to the world map from End leaves the game in its playing state.
		Assert.True(GameManager.Instance.IsPlaying);
	}

	[Fact]
	public void InfiniteCountsWavesUntilTheCityFallsThenKeepsTheHighScore()
	{
		Start();
		Play("Infinite", 2);
		Do("wait 20", "send Bldg1 Destroyed");
		Results();
		Assert.False(GameManager.Instance.HasWon);
		Assert.Equal(2, GameManager.Instance.waveCounter);
		// Evaluates to 1030; the gold, 2 * 3 / 2, is 3 in integer arithmetic.
		Assert.Equal(6 * 5 + 2 * 500, Player.infiniteHighScore);
		Assert.True(Find("newHighScore").activeSelf);
		Assert.Equal(2 * 3 / 2, Player.myPrizes["GoldSlime"].amount);
	}
}
