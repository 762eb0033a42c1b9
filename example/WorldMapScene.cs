/*
 * Builds the world map under one Canvas root. It makes pop-up panels wired to WorldMapManager and
 * the SocialMediaManager instance, the tutorial, and a continent list built from the game data's
 * cities. It then adds the HUD, gold, options and daily missions, and finally the shop and prize
 * machine from their own builders. Panel makes each pop-up inactive, so Show, Named and Click skip
 * it until it is activated. SocialMediaManager, LanguageManager and GameManager instances are used
 * while building, so they must already exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world map: the continents and their city lists, the HUD, gold, options, daily missions, the
/// tutorial panel, the map's pop-up panels, the shop and the prize machine.
/// </summary>
public static class WorldMapScene
{
	public static void Build()
	{
		Host.Add<Camera>("Main Camera");
		GameObject canvas = Host.Obj("Canvas");
		SocialMediaManager social = SocialMediaManager.Instance;

		WorldMapManager map = Host.Add<WorldMapManager>("WorldMapManager", canvas);
		map.thankYouPanel = Panel("ThankYouPanel", canvas);
		map.thankYouPanel.AddComponent<ThankYou>().worldMapManager = map;
		map.noAdsPanel = Panel("NoAdsPanel", canvas);
		map.lockedContinentPanel = Panel("LockedContinentPanel", canvas);
		map.lockedContinentText = Host.Add<Text>("LockedContinentText", map.lockedContinentPanel);
		map.deleteConfirmation = Panel("DeleteConfirmation", canvas);
		Host.Button("DeleteYes", map.deleteConfirmation, social.DeleteSave);
		Host.Button("DeleteNo", map.deleteConfirmation, map.CloseDeleteConfirmation);
		map.loadConfirmationPanel = Panel("LoadConfirmation", canvas);
		Host.Button("LoadYes", map.loadConfirmationPanel, social.QuickLoad);
		// LoadNo runs Overwrite and then closes the panel, because UnityEvent calls runtime
		// listeners in the order they were added.
		Button loadNo = Host.Button("LoadNo", map.loadConfirmationPanel, social.Overwrite);
		loadNo.onClick.AddListener(map.CloseLoadConfirmationPanel);

		TutorialPanel tutorial = Host.Add<TutorialPanel>("TutorialPanel", canvas);
		map.tutorialPanel = tutorial.gameObject;
		Host.Button("TutorialNext", tutorial.gameObject, tutorial.NextStep);
		Host.Button("TutorialPrevious", tutorial.gameObject, tutorial.PreviousStep);

		CreateScrollList list = Host.Add<CreateScrollList>("ContinentList", canvas);
		list.worldMapManager = map;
		list.menuPanel = Host.Obj("CityMenu", list.gameObject);
		list.menuAnimator = list.menuPanel.AddComponent<Animator>();
		list.menuAnimator.SetBool("isHidden", true);
		list.contentPanel = Host.Obj("CityContent", list.menuPanel);
		Host.Button("CloseList", list.menuPanel, list.ClosePanel);
		SampleButton sample = Host.Add<SampleButton>("CityButton");
		sample.button = sample.gameObject.AddComponent<Button>();
		sample.buttonSprite = sample.gameObject.AddComponent<Image>();
		list.sampleButton = Host.Prefab(sample.gameObject);
		list.ContinentList = new List<Continent>();
		// A continent gets its button and entry from the first city that names it, and later
		// cities join that entry. For example, cities x and z in continent A and y in B give A
		// index 0 holding x and z, and B index 1 holding y; each button passes that index to
		// PopulateLists.
		foreach (KeyValuePair<string, CityData> city in GameManager.Instance._gameData.cities)
		{
			Continent continent = list.ContinentList.Find(c => c.name == city.Value.continent);
			if (continent == null)
			{
				int index = list.ContinentList.Count;
				GameObject button = Host.Button(city.Value.continent, list.gameObject, () => list.PopulateLists(index)).gameObject;
				continent = new Continent { name = city.Value.continent, itemList = new List<Item>(), lockIcon = Host.Obj("LockIcon", button), UIText = Host.Add<Text>("ContinentName", button) };
				// The continent button's label is the LanguageManager's text for the continent's
				// name.
				continent.UIText.text = LanguageManager.Instance.GetText(continent.name);
				list.ContinentList.Add(continent);
			}
			// Each city's listener calls PlayLevel with that city's key.
			string cityId = city.Key;
			Item item = new Item { name = cityId, thingToDo = new Button.ButtonClickedEvent() };
			item.thingToDo.AddListener(() => list.PlayLevel(cityId));
			continent.itemList.Add(item);
		}
		Host.Add<MapPanelManager>("MapPanelManager", canvas).continentList = list;

		WorldMapHUD hud = Host.Add<WorldMapHUD>("WorldMapHUD", canvas);
		Host.Button("Infinite", hud.gameObject, hud.PlayInfinite);
		Host.Add<GoldPanelManager>("GoldPanel", canvas);
		OptionPanelManager options = Host.Add<OptionPanelManager>("OptionPanelManager", canvas);
		Host.Button("CloudLoad", options.gameObject, social.LoadFromCloud);
		Host.Button("CloudDelete", options.gameObject, social.PreConfirmationDeleteSave);

		// The mission list lives on the hidden Missions panel, with one MissionType for each
		// game-data mission id. Its badge sits on the HUD and starts hidden.
		map.missionList = Panel("Missions", canvas).AddComponent<CreateMissionList>();
		map.missionList.missionNotification = Host.Obj("MissionBadge", hud.gameObject);
		map.missionList.missionNotification.SetActive(false);
		map.missionList.missionList = new List<MissionType>();
		foreach (string id in GameManager.Instance._gameData.missions.Keys)
			map.missionList.missionList.Add(new MissionType { name = id });
		// The mission template becomes a prefab. The Animator on its ClaimButton child is shared
		// by SampleMission and ClaimManager.
		SampleMission mission = Host.Add<SampleMission>("SampleMission");
		mission.button = Host.Add<Button>("ClaimButton", mission.gameObject);
		mission.animator = mission.button.gameObject.AddComponent<Animator>();
		mission.gameObject.AddComponent<ClaimManager>().buttonAnimation = mission.animator;
		map.missionList.sampleMission = Host.Prefab(mission.gameObject);

		Host.Add<Blimp>("Blimp", canvas);
		Panel("FrontPanel", canvas).AddComponent<BringToFront>();
		FreeTicketButton ticket = Host.Add<FreeTicketButton>("FreeTicketButton", canvas);
		ticket.worldMapManager = map;
		Host.Button("WatchAd", ticket.gameObject, ticket.ShowAds);
		ShopPanel.Build(canvas);
		PrizePanel.Build(canvas);
	}

	/// <summary>
	/// Returns a child of parent that starts inactive, so contents added to it later stay hidden
	/// with it.
	/// </summary>
	static GameObject Panel(string name, GameObject parent)
	{
		GameObject panel = Host.Obj(name, parent);
		panel.SetActive(false);
		return panel;
	}
}
