/*
 * Builds the world map's shop under the given parent. It sets up the CreateShopScrollList with its
 * IAP manager, gold display and buttons, two button templates turned into prefabs, and the city
 * and power-up panels. It then fills the city and bundle lists from GameManager's game data.
 * Fields that must sit inside a given panel are filled through Inside, because BuildScene's
 * blanking pass would otherwise make them children of the shop's own object. The shop is switched
 * off at the end, after every child exists.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world map's shop: the cities with their buildings and the power-up bundles, from the game data.
/// </summary>
public static class ShopPanel
{
	public static void Build(GameObject parent)
	{
		CreateShopScrollList shop = Host.Add<CreateShopScrollList>("Shop", parent);
		shop.iapManager = shop.gameObject.AddComponent<IAPManager>();
		shop.iapManager.shop = shop;
		shop.goldUpdate = Host.Add<GoldUpdate>("ShopGold", shop.gameObject);
		Host.Button("ShopCities", shop.gameObject, shop.PopulateCityLists);
		Host.Button("ShopPowerups", shop.gameObject, shop.PopulateWeaponLists);

		// The store-button and building-button templates are made as roots and passed through
		// Host.Prefab. That blanks them, keeps them out of the scene's blanking pass and makes
		// them assets that Instantiate copies.
		SampleStoreButton sample = Host.Add<SampleStoreButton>("StoreButton");
		sample.button = sample.gameObject.AddComponent<Button>();
		sample.icon = sample.gameObject.AddComponent<Image>();
		shop.sampleStoreButton = Host.Prefab(sample.gameObject);
		BuildingShopTemplate building = Host.Add<BuildingShopTemplate>("BuildingButton");
		building.button = building.gameObject.AddComponent<Button>();
		building.icon = building.gameObject.AddComponent<Image>();
		shop.buildingStoreButton = Host.Prefab(building.gameObject);
		// SelectContent is created with a RectTransform from the start rather than through
		// Host.Obj. SetParent with false keeps its local values.
		shop.selectContentPanel = new GameObject("SelectContent", typeof(RectTransform));
		shop.selectContentPanel.transform.SetParent(shop.transform, false);

		shop.CityPanel = Host.Obj("CityPanel", shop.gameObject);
		shop.cityContentPanel = Host.Obj("CityContent", shop.CityPanel);
		shop.playButton = Host.Button("ShopPlay", shop.CityPanel, shop.PlayLevel).gameObject;
		shop.popupBuildingPanel = Host.Obj("BuildingDetails", shop.gameObject);
		shop.detailsBuy = Host.Button("BuyBuilding", shop.popupBuildingPanel, shop.PurchaseBuildingCash).gameObject;
		Host.Button("CloseDetails", shop.popupBuildingPanel, shop.CloseBuildingDetails);
		shop.WeaponPanel = Host.Obj("WeaponPanel", shop.gameObject);
		shop.confirmationPanel = Host.Obj("Confirmation", shop.gameObject);
		Host.Button("ConfirmBuy", shop.confirmationPanel, shop.PurchaseWeaponGold);
		Host.Button("CancelBuy", shop.confirmationPanel, shop.CloseConfirmationPanel);
		// Order matters here: each Inside whose panel is itself a shop field needs that field set
		// by an earlier line, for example productPurchased before productPurchasedText and
		// cityWarningPanel before cityWarning.
		Inside(shop.confirmationPanel, shop, "saleDetails");
		Inside(shop.gameObject, shop, "productPurchased");
		Inside(shop.productPurchased, shop, "productPurchasedText");
		Inside(shop.CityPanel, shop, "cityName", "cityNameShadow", "cityCountry", "cityCountryShadow", "cityContinent",
			"cityContinentShadow", "cityWarningPanel", "cityPerfectIcon", "cityPerfectAllIcon", "cityBG");
		Inside(shop.cityWarningPanel, shop, "cityWarning");
		Inside(shop.popupBuildingPanel, shop, "detailsName", "detailsHeight", "detailsDescription", "detailsImageTransform",
			"burstAnimation", "spinAnimation");
		Inside(shop.detailsImageTransform, shop, "detailsImage");
		Inside(shop.detailsBuy, shop, "detailsPrice");
		Inside(shop.WeaponPanel, shop, "powerupName", "powerupDescription", "currentStock", "lockedPanel",
			"weapon1CashButton", "weapon2CashButton", "weapon3CashButton", "weapon1GoldButton", "weapon2GoldButton", "weapon3GoldButton",
			"weapon1Amount", "weapon2Amount", "weapon3Amount", "previewWeapon1Image", "previewWeapon2Image", "previewWeapon3Image",
			"weapon1Animator", "weapon2Animator", "weapon3Animator", "weapon1Burst", "weapon2Burst", "weapon3Burst");
		Inside(shop.lockedPanel, shop, "lockedWarning", "lockedWarningCities");
		// a locked power-up's panel is drawn over its buy buttons
		shop.lockedPanel.AddComponent<Image>();
		// As the last sibling, with an Image and its warning children, an active locked panel
		// meets Host's Covering test for the weapon buttons. A click on one of them then reports
		// it as covered.
		shop.lockedPanel.transform.SetAsLastSibling();
		// Each buy button's label field is named from the button's object name, which Blank took
		// from the field. For example, weapon2GoldButton gives weapon2GoldBuyButtonTxt, created as
		// a child of that button.
		foreach (Button button in new[] { shop.weapon1CashButton, shop.weapon2CashButton, shop.weapon3CashButton, shop.weapon1GoldButton, shop.weapon2GoldButton, shop.weapon3GoldButton })
			Inside(button.gameObject, shop, button.name.Replace("Button", "BuyButtonTxt"));

		GameData data = GameManager.Instance._gameData;
		shop.CityList = new List<CityName>();
		foreach (string cityId in data.cities.Keys)
		{
			// index is a new local on each pass, so each city's listener previews that city's own
			// position in CityList.
			int index = shop.CityList.Count;
			CityName city = new CityName { name = cityId, thingToDo = new Button.ButtonClickedEvent(), itemList = new List<CityItem>() };
			city.thingToDo.AddListener(() => shop.PopulateCityPreview(index));
			foreach (KeyValuePair<string, BuildingData> entry in data.buildings)
			{
				if (entry.Value.city != cityId) continue;
				// item counts only this city's buildings. With buildings a and c in city X and b
				// elsewhere, a is 0 and c is 1 in X's list.
				int item = city.itemList.Count;
				CityItem cityItem = new CityItem { name = entry.Key, image = new Sprite { name = entry.Key }, outline = new Sprite { name = entry.Key + "Outline" }, thingToDo = new Button.ButtonClickedEvent() };
				cityItem.thingToDo.AddListener(() => shop.ShowBuildingDetails(item));
				city.itemList.Add(cityItem);
			}
			shop.CityList.Add(city);
		}

		shop.WeaponList = new List<WeaponName>();
		foreach (string powerup in data.powerups.Keys)
		{
			int index = shop.WeaponList.Count;
			WeaponName weapon = new WeaponName { name = powerup, thingToDo = new Button.ButtonClickedEvent(), itemList = new List<WeaponItem>() };
			weapon.thingToDo.AddListener(() => shop.PopulateWeaponPreview(index));
			// Every power-up offers bundles 1, 3 and 4. Cash buys the bundle directly, while gold
			// first opens the confirmation panel for it.
			foreach (int bundle in new[] { 1, 3, 4 })
			{
				WeaponItem item = new WeaponItem { powerupBundleIndex = bundle, buyWithCash = new Button.ButtonClickedEvent(), buyWithGold = new Button.ButtonClickedEvent() };
				item.buyWithCash.AddListener(() => shop.PurchaseWeaponCash(bundle));
				item.buyWithGold.AddListener(() => shop.OpenConfirmationPanel(bundle));
				weapon.itemList.Add(item);
			}
			shop.WeaponList.Add(weapon);
		}
		shop.gameObject.SetActive(false);
	}

	/// <summary>Blanks for the named fields inside their panel, so that they hide with it.</summary>
	static void Inside(GameObject panel, CreateShopScrollList shop, params string[] fields)
	{
		// Every name must be a public instance field of CreateShopScrollList, since GetField
		// returns null otherwise. Each blank is created as a child of panel and named after its
		// field.
		foreach (string name in fields)
		{
			FieldInfo field = typeof(CreateShopScrollList).GetField(name);
			field.SetValue(shop, Host.Blank(field.FieldType, name, panel));
		}
	}
}
