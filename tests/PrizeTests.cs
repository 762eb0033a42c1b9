/*
 * Tests gold prizes and the gasha draw through the world map's Gasha panel. Gasha boots a run with
 * a chosen gold amount and opens the panel. Draw clicks a draw and sends the two animation-end
 * messages that finish it. Category reads which category the shown ticket image belongs to. Gold
 * reads and writes the GoldSlime amount of the current player data, and seeding Random makes the
 * draw sequences repeatable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class PrizeTests
{
	static int Gold { get { return Player.myPrizes["GoldSlime"].amount; } set { Player.myPrizes["GoldSlime"].amount = value; } }

	static GashaManager Gasha(int gold)
	{
		TestGame.Start();
		Player.showTutorial = false;
		Gold = gold;
		TestGame.Do("load WorldMap", "wait 0.1", "open Gasha");
		return TestGame.Find("Gasha").GetComponent<GashaManager>();
	}

	static int Category(GashaManager gasha)
	{
		// Categories count from 1 in image order; a sprite missing from the list gives 0, since
		// IndexOf returns -1.
		return gasha.ticketManager.categoryImages.IndexOf(gasha.ticketManager.prizeImage.sprite) + 1;
	}

	static void Draw()
	{
		TestGame.Do("click Draw", "send Gasha TicketBoxAnimationDone", "send TicketPanel AnimationDone");
	}

	[Fact]
	public void TheRewardedAdOnTheResultsTriplesTheGoldOnce()
	{
		ShopTests.WinNewYork();
		// A first NewYork win pays 30 gold; the ad raises it to 120 and hides its button, and
		// waiting further adds nothing.
		Assert.Equal(30, Gold);
		TestGame.Do("click AdsButton", "wait 0.1");
		Assert.Equal(120, Gold);
		Assert.False(TestGame.Find("AdsButton").activeSelf);
		TestGame.Do("wait 0.5");
		Assert.Equal(120, Gold);
	}

	[Fact]
	public void DrawsTake200GoldGiveEveryCategoryAndRunTheTicketToTheApplause()
	{
		GashaManager gasha = Gasha(199);
		TestGame.Do("click Draw");
		// 199 is one short of a draw's 200, so the low-credit warning shows.
		Assert.True(gasha.lowCreditWarning.activeSelf);
		TestGame.Do("click LowCreditClose");
		Assert.False(gasha.lowCreditWarning.activeSelf);

		Random.InitState(1);
		var seen = new HashSet<int>();
		// Draws until all six categories have appeared, at most 100 times, refilling 200 gold
		// before each draw.
		for (int i = 0; i < 100 && seen.Count < 6; i++)
		{
			Gold = 200;
			Draw();
			seen.Add(Category(gasha));
			// Every category except 5 leaves the gold at 0 after paying 200, and the gold text
			// mirrors the amount.
			if (Category(gasha) != 5) Assert.Equal(0, Gold);
			Assert.Equal(Gold.ToString(), TestGame.Find("goldText").GetComponent<UnityEngine.UI.Text>().text);
		}
		Assert.Equal(6, seen.Count);
		Assert.False(Player.myCities["Atlantis"].hidden);
		Assert.True(gasha.ticketPanel.activeSelf);
		TestGame.Do("wait 1.1");
		Assert.Contains("[sound] GPrizeTicket", TestGame.Output);
		Assert.Contains("[sound] Applause", TestGame.Output);
	}

	[Fact]
	public void AnAdGivesOneFreeDrawAndTheUsedAdIsOnlyAskedForAgain()
	{
		GashaManager gasha = Gasha(0);
		// An ad watched with the panel closed queues a free draw, which shows when the panel
		// opens.
		TestGame.Do("close Gasha", "click WatchAd", "open Gasha");
		Assert.True(gasha.deliveringPrize);
		Assert.NotEqual("", gasha.ticketManager.prizeText.text);
		TestGame.Do("send Gasha TicketBoxAnimationDone", "send TicketPanel AnimationDone", "close Gasha", "open Gasha");
		Assert.False(gasha.deliveringPrize);
		TestGame.Do("close Gasha", "click WatchAd");
		// With the ad used, watching again opens the no-ads panel even though an ad is loaded.
		Assert.True(TestGame.Find("NoAdsPanel").activeSelf);
		Assert.True(AdsManager.Instance.IsAdLoaded());
	}

	[Fact]
	public void CategoriesAreDrawnByTheirWeights()
	{
		GashaManager gasha = Gasha(200 * 200);
		Random.InitState(7);
		// Index 0 catches tickets whose image matches no category, so indices 1 to 6 hold the real
		// counts.
		var counts = new int[7];
		for (int i = 0; i < 200; i++)
		{
			gasha.GetPrize(false);
			counts[Category(gasha)]++;
			// Ends the ticket animation so the next GetPrize starts from a finished draw.
			gasha.TicketAnimationDone();
		}
		List<CategoryData> categories = GameManager.Instance._gameData.categories.Values.ToList();
		float total = categories.Sum(c => c.randomWeight);
		for (int i = 0; i < 6; i++)
			Assert.InRange(counts[i + 1] / 200f, categories[i].randomWeight / total - 0.05f, categories[i].randomWeight / total + 0.05f);
	}

	[Fact]
	public void ABuildingOrCityIsADuplicateOnlyOnceItIsOpen()
	{
		GashaManager gasha = Gasha(1000);
		GameData data = GameManager.Instance._gameData;
		foreach (KeyValuePair<string, BuildingData> building in data.buildings)
			building.Value.randomWeight = building.Key == "Bldg2" ? 1 : 0;
		foreach (string category in new[] { "Buildings", "Cities" })
		{
			foreach (CategoryData c in data.categories.Values)
				c.randomWeight = c.name == category ? 1 : 0;
			Draw();
			Assert.False(gasha.ticketManager.duplicateMark.activeSelf);
			Draw();
			Assert.True(gasha.ticketManager.duplicateMark.activeSelf);
		}
		Assert.False(Player.myBuildings["Bldg2"].locked);
		Assert.False(Player.myCities["Atlantis"].locked);
	}
}
