using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class ResultsTests
{
	/// <summary>Plays a level from its start to its results' back page, the nuke clearing each wave.</summary>
	static void PlayToResults(string level, int nukes, float waitForTheEnd = 0)
	{
		Player.showDroneCS = false;
		Player.myPowerups["Nuke"].amount = nukes;
		GameManager.Instance.Reset();
		GameManager.Instance.SetLevel(level);
		Do("load Level1", "wait 0.1");
		for (int i = 0; i < nukes; i++) Do("click Nuke", "wait 0.2");
		Do("wait " + waitForTheEnd, "send ResultPanel OnIntroAnimationFinished", "send ResultPanel FrontPaperFlipAnimationFinished", "wait 2");
	}

	static string Shown(string name) { return Find(name).GetComponent<Text>().text; }

	[Fact]
	public void AWonCityTalliesItsScoreSetsTheWeatherAndPaysGoldByTheRules()
	{
		Start();
		PlayToResults("NewYork", 3);
		Assert.Equal("545", Shown("totalScoreValue"));
		Assert.Equal("cloudy", Player.myCities["NewYork"].weather);
		Assert.True(Player.myCities["NewYork"].beaten);
		Assert.False(Player.myCities["Toronto"].locked);
		Assert.Equal(30, Player.myPrizes["GoldSlime"].amount);
		Assert.True(Find("NextLevel").activeSelf);
		Do("send ResultPanel HoldDownWeather");
		Assert.Equal(string.Format(Text("ScoreOf"), "1500"), Shown("weatherPartlyThreshold"));
		Do("send ResultPanel HoldUpWeather", "click RetryLevel");
		PlayToResults("NewYork", 3);
		Assert.Equal(36, Player.myPrizes["GoldSlime"].amount);
		Do("load End");
		Assert.Contains("You Won!", EngineHost.Gui);
	}

	[Fact]
	public void InfiniteCountsWavesUntilTheCityFallsThenKeepsTheHighScore()
	{
		Start();
		PlayToResults("Infinite", 2, 20);
		Assert.False(GameManager.Instance.HasWon);
		Assert.Equal(2, GameManager.Instance.waveCounter);
		Assert.Equal(6 * 5 + 2 * 500, Player.infiniteHighScore);
		Assert.True(Find("newHighScore").activeSelf);
		Assert.Equal(2 * 3 / 2, Player.myPrizes["GoldSlime"].amount);
	}
}
