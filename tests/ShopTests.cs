/*
 * Drives the world map's shop: city pages with their building previews and details, power-up pages
 * with lock state, stock and prices, and purchases by gold or through the store. Shop boots a run
 * with a given gold amount and opens the panel. WinNewYork ends NewYork as won directly through
 * EndGame, without playing its waves, and runs the results up to the tally; the prize tests use it
 * too. In these tests the default store shows Not Available prices and failed purchases, so
 * PaidStore takes its place to test completed payments.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

public class ShopTests
{
	static CreateShopScrollList Shop(int gold = 0)
	{
		TestGame.Start();
		Player.showTutorial = false;
		Player.myPrizes["GoldSlime"].amount = gold;
		TestGame.Do("load WorldMap", "wait 0.1", "open Shop");
		return TestGame.Find("Shop").GetComponent<CreateShopScrollList>();
	}

	/// <summary>A first win of NewYork as the game ends it, up to the results' back page and tally.</summary>
	internal static void WinNewYork()
	{
		TestGame.Start();
		Player.showDroneCS = false;
		GameManager.Instance.Reset();
		GameManager.Instance.SetLevel("NewYork");
		TestGame.Do("load Level1", "wait 0.1");
		GameManager.Instance.EndGame(true);
		TestGame.Do("wait 0.1", "send ResultPanel OnIntroAnimationFinished", "send ResultPanel FrontPaperFlipAnimationFinished", "wait 2");
	}

	class PaidStore : Store
	{
		/// <summary>
		/// Approves every purchase at once, calling the callback before Purchase returns.
		/// </summary>
		public override string GetPrice(string productId) { return "$1"; }
		public override void Purchase(string productId, Action<bool> paid) { paid(true); }
	}

	[Fact]
	public void CitiesShowTheirPreviewsBuildingsAndDetailsAndOneIsPlayed()
	{
		CreateShopScrollList shop = Shop();
		// The city list shows each non-hidden city's translated name, in game data order.
		Assert.Equal(GameManager.Instance._gameData.cities.Where(c => !c.Value.hidden).Select(c => Text(c.Key)),
			shop.selectContentPanel.GetComponentsInChildren<SampleStoreButton>().Select(b => b.itemName.text));

		TestGame.Do("click Toronto");
		// Toronto's warning names NewYork, and its play button stays hidden.
		Assert.Equal(Text("NewYork"), shop.cityWarning.text);
		Assert.False(shop.playButton.activeSelf);
		// Bldg4 is still locked, so its icon is the outline sprite.
		Assert.Equal(new[] { "Bldg3", "Bldg4Outline" }, shop.cityContentPanel.GetComponentsInChildren<BuildingShopTemplate>().Select(b => b.icon.sprite.name));
		// Index 1 opens the second building, Bldg4.
		TestGame.Do("send Shop ShowBuildingDetails 1");
		Assert.Equal(GameManager.Instance._gameData.buildings["Bldg4"].size + " " + Text("Meters"), shop.detailsHeight.text);
		Assert.Equal(string.Format(Text("UnlockBuilding"), Text("Toronto")), shop.detailsDescription.text);
		Assert.Equal("Not Available", shop.detailsPrice.text);
		// the store's answer is reached through the store only
		TestGame.Do("click BuyBuilding", "send Shop PurchaseCompleteNonConsumable Bldg4");
		Assert.Contains("failed to purchase Bldg4", TestGame.Output);
		Assert.False(MainManager.Instance.softLoadingPanel.activeSelf);
		Assert.True(Player.myBuildings["Bldg4"].locked);

		PlayerCityData newYork = Player.myCities["NewYork"];
		newYork.perfect = true;
		// With NewYork perfect and every building unlocked, its page shows the perfect-all icon
		// and no warning.
		newYork.unlockedBuildings = newYork.totalBuildings;
		TestGame.Do("click CloseDetails", "click New York");
		Assert.True(shop.cityPerfectAllIcon.activeSelf);
		Assert.False(shop.cityWarningPanel.activeSelf);
		TestGame.Do("click ShopPlay", "wait 0.1");
		Assert.Equal("Level1", SceneManager.GetActiveScene().name);
		Assert.Equal("NewYork", GameManager.Instance.GetLevel());
	}

	[Fact]
	public void PowerUpsShowLockStockAndPricesAndSellBundlesForGold()
	{
		CreateShopScrollList shop = Shop(150);
		PowerupData nuke = GameManager.Instance._gameData.powerups["Nuke"];
		TestGame.Do("click ShopPowerups", "click Drone");
		Assert.True(shop.lockedPanel.activeSelf);
		// The locked panel lists the city that unlocks the Drone, with its region.
		Assert.Equal("\n" + Text("NewYork") + ", " + Text("North America"), shop.lockedWarningCities.text);
		// the locked panel covers the buy buttons
		TestGame.Do("click weapon1GoldButton", "click ConfirmBuy");
		Assert.Equal(0, Player.myPowerups["Drone"].amount);
		// Neither the Drone stock nor the gold changes.
		Assert.Equal(150, Player.myPrizes["GoldSlime"].amount);
		TestGame.Do("click Nuke");
		Assert.False(shop.lockedPanel.activeSelf);
		int stock = Player.myPowerups["Nuke"].amount;
		Assert.Equal(stock.ToString(), shop.currentStock.text);
		Assert.Equal("Not Available", shop.weapon1CashBuyButtonTxt.text);
		Assert.Equal(nuke.cost[1].ToString(), shop.weapon1GoldBuyButtonTxt.text);
		// At 150 gold only the first gold bundle button is enabled.
		Assert.Equal(new[] { true, false, false }, new[] { shop.weapon1GoldButton, shop.weapon2GoldButton, shop.weapon3GoldButton }.Select(b => b.interactable));

		TestGame.Do("click weapon1CashButton");
		// The default store fails the cash purchase, and the loading panel is hidden again.
		Assert.Contains("failed to purchase " + nuke.storeName[1], TestGame.Output);
		Assert.False(MainManager.Instance.softLoadingPanel.activeSelf);
		TestGame.Do("click weapon1GoldButton");
		Assert.Equal(string.Format(Text("DoYouWantToBuy"), nuke.winnableAmounts[1], Text("Nuke"), nuke.cost[1]), shop.saleDetails.text);
		TestGame.Do("click ConfirmBuy");
		// E.g. a cost of 100 would leave 50 gold and add that bundle's amount to the stock; the
		// button is then disabled.
		Assert.Equal(150 - (int)nuke.cost[1], Player.myPrizes["GoldSlime"].amount);
		Assert.Equal(stock + nuke.winnableAmounts[1], Player.myPowerups["Nuke"].amount);
		Assert.False(shop.weapon1GoldButton.interactable);
	}

	[Fact]
	public void BeatingNewYorkUnlocksTheDrone()
	{
		WinNewYork();
		Assert.True(Player.myCities["NewYork"].beaten);
		// Beating NewYork unlocks the Drone but leaves the Shield locked.
		Assert.False(Player.myPowerups["Drone"].locked);
		Assert.True(Player.myPowerups["Shield"].locked);
	}

	[Fact]
	public void APayingStoreCompletesBundleAndBuildingPurchases()
	{
		CreateShopScrollList shop = Shop();
		// Store.Current is static, so the finally block puts a default store back for later tests.
		Store.Current = new PaidStore();
		try
		{
			int stock = Player.myPowerups["Nuke"].amount;
			TestGame.Do("click ShopPowerups", "click Nuke", "click weapon2CashButton");
			Assert.Equal("$1", shop.weapon2CashBuyButtonTxt.text);
			// The second cash bundle adds winnableAmounts[3] to the Nuke stock.
			Assert.Equal(stock + GameManager.Instance._gameData.powerups["Nuke"].winnableAmounts[3], Player.myPowerups["Nuke"].amount);
			TestGame.Do("click ShopCities", "click Toronto", "send Shop ShowBuildingDetails 1", "click BuyBuilding");
			Assert.False(Player.myBuildings["Bldg4"].locked);
			// After the purchase, the Toronto page shows Bldg4's full icon last instead of its
			// outline.
			Assert.Equal("Bldg4", shop.cityContentPanel.GetComponentsInChildren<BuildingShopTemplate>().Last().icon.sprite.name);
			Assert.False(MainManager.Instance.softLoadingPanel.activeSelf);
		}
		finally
		{
			Store.Current = new Store();
		}
	}
}
