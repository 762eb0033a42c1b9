/*
 * Runs a shop screen with two modes. One is a horizontal list of city buttons, each opening a city
 * panel with building buttons and a building popup. The other is a list of powerup buttons, each
 * opening a panel with three bundle offers priced in cash or gold. Populate methods destroy the
 * old buttons, instantiate a prefab for every entry and preview index 0. Preview methods store the
 * chosen city, building, powerup and bundle in private fields that the purchase methods read
 * later. Gold purchases finish here against the GoldSlime balance; cash purchases start on the IAP
 * manager and finish in the PurchaseComplete or PurchaseFailed methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// This class is related to the Shop Panel. Filling all the game objects
/// with the right information and Functions when buttons are clicked
/// </summary>
public class CreateShopScrollList : MonoBehaviour
{
    //reference to the IAP Manager.
    public IAPManager iapManager;

    //the prefabs of what to spawn in the scrollrect
    public GameObject sampleStoreButton;
    /// <summary>
    /// Prefab for building entries under cityContentPanel; it must carry a BuildingShopTemplate,
    /// just as sampleStoreButton must carry a SampleStoreButton, because both lists use the
    /// GetComponent result without a null check.
    /// </summary>
    public GameObject buildingStoreButton;

    //the selectContentPanel and the scrollRect which is to be populated.
    public GameObject selectContentPanel;
	/// <summary>
	/// Reset to its left edge after each list rebuild.
	/// </summary>
	public ScrollRect scrollView;
	/// <summary>
	/// WeaponPanel and CityPanel are toggled opposite each other by the two preview methods, so
	/// only one detail area shows at a time.
	/// </summary>
	public GameObject WeaponPanel;

    //Shared.
    public GameObject productPurchased;
    /// <summary>
    /// Shared by gold and cash powerup purchases to show the "You got" message; ResetAnimations
    /// hides it again.
    /// </summary>
    public Text productPurchasedText;

	//powerup Details
	public Text powerupName;
	public Text powerupDescription;
	public Image previewWeapon1Image;
	public Image previewWeapon2Image;
	public Image previewWeapon3Image;

    /// <summary>
    /// The cash, gold, amount, animator and burst fields come in threes. Slot 1 shows bundle index
    /// 1, slot 2 bundle index 3 and slot 3 bundle index 4 of the powerup's storeName, cost and
    /// winnableAmounts lists.
    /// </summary>
    public Text weapon1CashBuyButtonTxt;
    public Text weapon2CashBuyButtonTxt;
    public Text weapon3CashBuyButtonTxt;

    public Text weapon1GoldBuyButtonTxt;
    public Text weapon2GoldBuyButtonTxt;
    public Text weapon3GoldBuyButtonTxt;

    public Button weapon1CashButton;
    public Button weapon2CashButton;
    public Button weapon3CashButton;

    public Button weapon1GoldButton;
    public Button weapon2GoldButton;
    public Button weapon3GoldButton;

	public Text weapon1Amount;
	public Text weapon2Amount;
	public Text weapon3Amount;

    public Animator weapon1Animator;
	public Animator weapon2Animator;
	public Animator weapon3Animator;

    public GameObject weapon1Burst;
    public GameObject weapon2Burst;
    public GameObject weapon3Burst;

    /// <summary>
    /// The player's owned count of the previewed powerup, refreshed on preview and after a gold
    /// purchase.
    /// </summary>
    public Text currentStock;

    public GameObject lockedPanel;
    public Text lockedWarning;
    public Text lockedWarningCities;

    //city details
    public Text detailsName;
    public Text detailsHeight;
    public Text detailsDescription;
    /// <summary>
    /// Buy area of the building popup; visible only while the building is locked, and hidden when a
    /// non-consumable purchase completes.
    /// </summary>
    public GameObject detailsBuy;
    /// <summary>
    /// Its rotation and scale are reset each time details open, undoing whatever the spin animation
    /// left behind.
    /// </summary>
    public GameObject detailsImageTransform;
    public Image detailsImage;
    public Text detailsPrice;
    /// <summary>
    /// Burst and spin play when a building purchase completes; ShowBuildingDetails hides the burst
    /// again.
    /// </summary>
    public GameObject burstAnimation;
    public Animator spinAnimation;

    public GameObject confirmationPanel;
    public Text saleDetails;

    public GameObject CityPanel;
    public GameObject popupBuildingPanel;
    public Text cityName;
    public Text cityNameShadow;
    public Text cityCountry;
    public Text cityCountryShadow;
    public Text cityContinent;
    public Text cityContinentShadow;
    public Text cityWarning;
    /// <summary>
    /// Shown for a locked city when some city's unlocksCity names it.
    /// </summary>
    public GameObject cityWarningPanel;
    public GameObject cityPerfectIcon;
    public GameObject cityPerfectAllIcon;
    public Image cityBG;
    public GameObject playButton;


    //list of weapons in the shop
	public List<WeaponName> WeaponList;
    //list of cities in the shop
	public List<CityName> CityList;

	public GameObject cityContentPanel;

    //is it buying?
    public bool purchasing;

    //gold display
    public GoldUpdate goldUpdate;

    //various counters
    private int itemTypeSelected;
    private int powerupSelected;
    /// <summary>
    /// Bundle index chosen in OpenConfirmationPanel, used to index cost and winnableAmounts in
    /// PurchaseWeaponGold; only 1, 3 and 4 have matching slot animations.
    /// </summary>
    private int powerupBundleSelected;
    /// <summary>
    /// Index into CityList. It changes only when a visible city is previewed, and building details,
    /// building purchases and PlayLevel read it.
    /// </summary>
    private int citySelected;
    /// <summary>
    /// Index into the selected city's itemList, read by PurchaseBuildingCash and
    /// PurchaseCompleteNonConsumable.
    /// </summary>
    private int buildingSelected;

    /// <summary>
    /// Guards ShowBuildingDetails so the popup content is filled only on the first call after it
    /// was closed.
    /// </summary>
    private bool popupShowing;

    /// <summary>
    /// Runs every time the shop object becomes active, so each opening starts from a closed popup
    /// state and a freshly built city list.
    /// </summary>
    private void OnEnable()
    {
        // Popups are closed first so reopening the shop never shows a stale building or
        // confirmation popup.
        CloseBuildingDetails();
        CloseConfirmationPanel();
        popupShowing = false;
        purchasing = false;
        // All selections restart at 1; the PopulateCityLists call below sets citySelected to 0 if
        // city 0 is visible.
        powerupSelected = 1;
        citySelected = 1;
        buildingSelected = 1;
        powerupBundleSelected = 1;
        PopulateCityLists();
    }

    /// <summary>
    /// Refresh the list of cities that are unlocked.
    /// </summary>
    public void PopulateCityLists()
    {
		ResetList ();

		// for each city in the store's city list, instantiate its button and populate its details with script values
		foreach (CityName item in CityList) {

            // Only cities whose player record is not hidden get a button; hidden ones are skipped
            // but still count toward the panel width below.
            if(GameManager.Instance._playerData.myCities[item.name].hidden == false)
            {
                GameObject tempButton = Instantiate (sampleStoreButton);
                SampleStoreButton temp = tempButton.GetComponent<SampleStoreButton> ();
                // The label is looked up in game data by the list item's name key and passed
                // through LanguageManager.
                temp.itemName.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[item.name].name);
                temp.itemName.font = LanguageManager.Instance.GetFont(2);
                temp.icon.sprite = item.buttonImage;
                temp.icon.SetNativeSize ();
                // Replaces the button's click event with the one configured on the list item, so
                // what a click does is set up on the item, not here.
                temp.button.onClick = item.thingToDo;

                // SetParent keeps world scale by default, which can distort the button inside the
                // canvas, so local scale is reset to one right after.
                tempButton.transform.SetParent (selectContentPanel.transform);
                tempButton.transform.localScale = Vector3.one;
            }

		}
        // associate the content panel with the RectTransform and set its width based off the number of items in the list
        RectTransform scrolledPanelRectTransform = selectContentPanel.GetComponent<RectTransform>();
        // Width is 180 units per CityList entry, hidden ones included; for example, 6 cities give
        // 1080 while the height stays unchanged.
        scrolledPanelRectTransform.sizeDelta = new Vector2(180 *  CityList.Count, scrolledPanelRectTransform.sizeDelta.y);  
        // Zero scrolls to the left edge, so a rebuilt list starts at its first button.
        scrollView.horizontalNormalizedPosition = 0;
		// Previews the first city at once; if it is hidden, the preview only clears the building
		// list and returns.
		PopulateCityPreview (0);

    }

    /// <summary>
    /// Show details of the city that the user clicked on
    /// </summary>
    /// <param name="index"></param>
    public void PopulateCityPreview(int index)
    {
        // Old building buttons are cleared before the hidden check, so even a rejected index
        // leaves the building area empty. Destroy takes effect at the end of the frame, so old
        // children still exist while new ones are added.
        ResetCityList();
        if(GameManager.Instance._playerData.myCities[CityList[index].name].hidden == true)
        {
            return;
        }

        // Set only after the hidden check, so a hidden index never becomes the selection that
        // building purchases read.
        citySelected = index;
		CityPanel.SetActive (true);
        WeaponPanel.SetActive (false);

        // Each label and its shadow copy receive the same text and font.
        cityName.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[CityList[index].name].name);
        cityName.font = LanguageManager.Instance.GetFont(2);
        cityNameShadow.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[CityList[index].name].name);
        cityNameShadow.font = LanguageManager.Instance.GetFont(2);

        cityCountry.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[CityList[index].name].country);
        cityCountry.font = LanguageManager.Instance.GetFont(2);
        cityCountryShadow.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[CityList[index].name].country);
        cityCountryShadow.font = LanguageManager.Instance.GetFont(2);

        cityContinent.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[CityList[index].name].continent);
        cityContinent.font = LanguageManager.Instance.GetFont(2);
        cityContinentShadow.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[CityList[index].name].continent);
        cityContinentShadow.font = LanguageManager.Instance.GetFont(2);

        cityBG.sprite = CityList[index].bgImage;

        // For a locked city, the warning names the first city in game data whose unlocksCity is
        // this city, and Play is hidden. If no city matches, the warning keeps its previous text
        // and panel state.
        if (GameManager.Instance._playerData.myCities[CityList[index].name].locked)
        {
            foreach(KeyValuePair<string, CityData> city in GameManager.Instance._gameData.cities)
            {
                // citySelected equals index here, because it was assigned above.
                if (city.Value.unlocksCity == CityList[citySelected].name)
                {
                    cityWarning.text = LanguageManager.Instance.GetText(city.Value.name);
                    cityWarning.font = LanguageManager.Instance.GetFont(1);
                    cityWarning.color = Color.black;
                    cityWarning.fontStyle = FontStyle.Bold;
                    cityWarningPanel.SetActive(true);
                    break;
                }
            }
            playButton.SetActive(false);
        }
        else
        {
            cityWarning.text = "";
            cityWarningPanel.SetActive(false);
            playButton.SetActive(true);
        }

        // With perfect unset, neither icon shows. With perfect set and unlockedBuildings equal to
        // totalBuildings, the all icon shows; otherwise the plain perfect icon shows. For example,
        // perfect with 3 of 5 buildings unlocked shows the plain icon.
        if(GameManager.Instance._playerData.myCities[CityList[index].name].perfect)
        {
            if(GameManager.Instance._playerData.myCities[CityList[index].name].unlockedBuildings
                == GameManager.Instance._playerData.myCities[CityList[index].name].totalBuildings)
            {
                cityPerfectIcon.SetActive(false);
                cityPerfectAllIcon.SetActive(true);
            }
            else
            {
                cityPerfectIcon.SetActive(true);
                cityPerfectAllIcon.SetActive(false);
            }   
        }
        else
        {
            cityPerfectIcon.SetActive(false);
            cityPerfectAllIcon.SetActive(false);
        }
		// for each building in the city's item list, instantiate its button and populate its details with script values
		foreach (CityItem item in CityList[index].itemList) {
		
            GameObject tempButton = Instantiate(buildingStoreButton);
			BuildingShopTemplate temp = tempButton.GetComponent<BuildingShopTemplate> ();
			// Locked buildings show their outline sprite and unlocked ones their full image; the
			// click event comes from the item either way.
			if(GameManager.Instance._playerData.myBuildings[item.name].locked)
            {
                temp.icon.sprite = item.outline;
            }
            else
            {
                temp.icon.sprite = item.image;
            }
			temp.icon.SetNativeSize ();
			temp.button.onClick = item.thingToDo;

            tempButton.transform.SetParent(cityContentPanel.transform);
            tempButton.transform.localScale = Vector3.one;
		}

    }

    /// <summary>
    /// popup details of the building and give the option to spin!
    /// </summary>
    /// <param name="index"></param>
    public void ShowBuildingDetails(int index)
    {
        // These resets run on every call, even while the popup is open, undoing any burst and spin
        // left from a previous purchase.
        burstAnimation.SetActive(false);
        detailsImageTransform.transform.rotation = Quaternion.identity;
        detailsImageTransform.transform.localScale = Vector3.one;
        // Updated before the popupShowing guard. A second call while the popup is open therefore
        // changes which building PurchaseBuildingCash buys, without refreshing the text or image.
        buildingSelected = index;
        detailsDescription.color = Color.black;
        if(popupShowing == false)
        {
            popupShowing = true;
            popupBuildingPanel.SetActive(true);
            detailsName.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.buildings[CityList[citySelected].itemList[index].name].name);
            detailsName.font = LanguageManager.Instance.GetFont(1);
            // The height line is the building's size from game data, a space, and the translated
            // Meters text.
            detailsHeight.text = GameManager.Instance._gameData.buildings[CityList[citySelected].itemList[index].name].size + " " + LanguageManager.Instance.GetText("Meters");
            detailsHeight.font = LanguageManager.Instance.GetFont(2);
            detailsDescription.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.buildings[CityList[citySelected].itemList[index].name].description);
            detailsDescription.font = LanguageManager.Instance.GetFont(2);
            detailsImage.sprite = CityList[citySelected].itemList[index].image;
            detailsImage.SetNativeSize();
            // Locked buildings show a price and how to earn them; unlocked ones hide the buy area
            // and show their description.
            if(GameManager.Instance._playerData.myBuildings[CityList[citySelected].itemList[index].name].locked)
            {
                detailsBuy.SetActive(true);
                detailsDescription.text = "";
                // An empty string from GetPrice counts as no price, and the label then reads Not
                // Available.
                string cost = iapManager.GetPrice(CityList[citySelected].itemList[index].name);
                if (cost != "")
                {
                    detailsPrice.text = cost;
                    detailsPrice.font = LanguageManager.Instance.GetFont(1);
                }
                else
                {
                    detailsPrice.text = "Not Available";
                    detailsPrice.font = LanguageManager.Instance.GetFont(1);
                }
                // Looks for a city whose beatenPrize is this building; a match names that city
                // through the UnlockBuilding format and stops the loop. Otherwise the WinBuilding
                // text stays. With no cities at all, the description stays empty and the orange
                // colour is never applied.
                foreach (KeyValuePair<string, CityData> city in GameManager.Instance._gameData.cities)
                {
                    detailsDescription.color = new Color32(201, 79, 46, 255);
                    if (city.Value.beatenPrize == CityList[citySelected].itemList[index].name)
                    {
                        detailsDescription.text = string.Format(LanguageManager.Instance.GetText("UnlockBuilding"), LanguageManager.Instance.GetText(city.Value.name));
                        detailsDescription.font = LanguageManager.Instance.GetFont(2);
                        break;
                    }
                    else
                    {
                        detailsDescription.text = LanguageManager.Instance.GetText("WinBuilding");
                        detailsDescription.font = LanguageManager.Instance.GetFont(2);
                    }
                }
            }
            else
            {
                detailsBuy.SetActive(false);
                detailsDescription.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.buildings[CityList[citySelected].itemList[index].name].description);
                detailsDescription.font = LanguageManager.Instance.GetFont(2);
            }
        }
    }

    /// <summary>
    /// Clearing popupShowing lets the next ShowBuildingDetails call fill the popup again.
    /// </summary>
    public void CloseBuildingDetails()
    {
        popupShowing = false;
        popupBuildingPanel.SetActive(false);
    }

    /// <summary>
    /// Refresh the list of weapons that are unlocked.
    /// </summary>
	public void PopulateWeaponLists()
    {
		// Also hides any powerup purchase effects, because ResetList calls ResetAnimations.
		ResetList ();

		// for each weapon in the store's scriptable object weapon list, instantiate its button and populate its details with script values
		foreach (WeaponName item in WeaponList) {

            GameObject tempButton = Instantiate (sampleStoreButton);
            SampleStoreButton temp = tempButton.GetComponent<SampleStoreButton> ();

            temp.itemName.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.powerups[item.name].name);
            temp.itemName.font = LanguageManager.Instance.GetFont(1);
            temp.icon.sprite = item.buttonImage;
            temp.icon.SetNativeSize ();
            temp.button.onClick = item.thingToDo;

            tempButton.transform.SetParent (selectContentPanel.transform);
            tempButton.transform.localScale = Vector3.one;

		}

        // associate the content panel with the RectTransform and set its width based off the number of items in the list
        RectTransform scrolledPanelRectTransform = selectContentPanel.GetComponent<RectTransform>();
		// Width is 167.4 units per weapon; for example, 4 weapons make the panel 669.6 wide.
		scrolledPanelRectTransform.sizeDelta = new Vector2(167.4f *  WeaponList.Count, scrolledPanelRectTransform.sizeDelta.y);  
		scrollView.horizontalNormalizedPosition = 0;
		PopulateWeaponPreview (0);
    }

    /// <summary>
    /// Display the weapon that the player cliked on
    /// </summary>
    /// <param name="index"></param>
	public void PopulateWeaponPreview(int index)
    {
        // Clears purchase effects of the previously shown powerup before switching to the new one.
        ResetAnimations();
        WeaponPanel.SetActive (true);
        CityPanel.SetActive (false);

        powerupSelected = index;

        // For a locked powerup, each city in unlocksAfter is listed on its own line as its name, a
        // comma, then its continent.
        if(GameManager.Instance._playerData.myPowerups[WeaponList[index].name].locked)
        {
            lockedPanel.SetActive(true); 
            string cities = "";
            int i = 0;
            foreach(string city in GameManager.Instance._gameData.powerups[WeaponList[index].name].unlocksAfter)
            {
                i++;
                cities += "\n";
                cities += LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[city].name);
                cities += ", ";
                cities += LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[city].continent);
            }
            // The same city list appears both appended to the UnlockPowerup text and on its own in
            // lockedWarningCities.
            lockedWarning.text = LanguageManager.Instance.GetText("UnlockPowerup") + cities;
            lockedWarning.font = LanguageManager.Instance.GetFont(1);
            lockedWarningCities.text = cities;
            lockedWarningCities.font = LanguageManager.Instance.GetFont(1);
            lockedWarningCities.color = Color.black;
            lockedWarningCities.fontStyle = FontStyle.Bold; 
        }
        else
        {
            lockedPanel.SetActive(false);
            lockedWarning.text = "";
            lockedWarningCities.text = "";
        }

        powerupName.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.powerups[WeaponList[index].name].name);
        powerupName.font = LanguageManager.Instance.GetFont(1);
        // Only the first entry of the description list is shown.
        powerupDescription.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.powerups[WeaponList[index].name].description[0]);
        powerupDescription.font = LanguageManager.Instance.GetFont(2);
        currentStock.text = GameManager.Instance._playerData.myPowerups[WeaponList[index].name].amount.ToString();

        // itemList needs at least three entries; entries 0, 1 and 2 feed the three bundle slots.
        previewWeapon1Image.sprite = WeaponList [index].itemList [0].previewImage;
        previewWeapon2Image.sprite = WeaponList [index].itemList [1].previewImage;
        previewWeapon3Image.sprite = WeaponList [index].itemList [2].previewImage;

        // Store ids at positions 1, 3 and 4 pair with slots 1 to 3; an empty price string is shown
        // as Not Available.
        string item1 = iapManager.GetPrice(GameManager.Instance._gameData.powerups[WeaponList[index].name].storeName[1]);
        string item2 = iapManager.GetPrice(GameManager.Instance._gameData.powerups[WeaponList[index].name].storeName[3]);
        string item3 = iapManager.GetPrice(GameManager.Instance._gameData.powerups[WeaponList[index].name].storeName[4]);

        if(item1 != "")
        {
            weapon1CashBuyButtonTxt.text = item1;
        }
        else
        {
            weapon1CashBuyButtonTxt.text = "Not Available";
        }
        if (item2 != "")
        {
            weapon2CashBuyButtonTxt.text = item2;
        }
        else
        {
            weapon2CashBuyButtonTxt.text = "Not Available";
        }
        if (item3 != "")
        {
            weapon3CashBuyButtonTxt.text = item3;
        }
        else
        {
            weapon3CashBuyButtonTxt.text = "Not Available";
        }

        // Gold prices use the same positions 1, 3 and 4 of the cost list.
        weapon1GoldBuyButtonTxt.text = GameManager.Instance._gameData.powerups[WeaponList[index].name].cost[1].ToString();
        weapon2GoldBuyButtonTxt.text = GameManager.Instance._gameData.powerups[WeaponList[index].name].cost[3].ToString();
        weapon3GoldBuyButtonTxt.text = GameManager.Instance._gameData.powerups[WeaponList[index].name].cost[4].ToString();

        //cash purchase is initiated when the user clicks the button.
        weapon1CashButton.onClick = WeaponList [index].itemList [0].buyWithCash;
        // Each slot's cash and gold buttons get the click events of the matching itemList entry.
        weapon2CashButton.onClick = WeaponList [index].itemList [1].buyWithCash;
        weapon3CashButton.onClick = WeaponList [index].itemList [2].buyWithCash;

        //the gold purchase button has the game check if they have enough gold.
        weapon1GoldButton.onClick = WeaponList [index].itemList [0].buyWithGold;
        
        Debug.Log("Cost" + GameManager.Instance._gameData.powerups[WeaponList[index].name].cost[1]);
        // A gold button is clickable only when the GoldSlime balance reaches that bundle's cost.
        // For example, 100 gold against costs of 50, 120 and 300 enables only slot 1.
        if (GameManager.Instance._playerData.myPrizes["GoldSlime"].amount < GameManager.Instance._gameData.powerups[WeaponList[index].name].cost[1])
        {
            weapon1GoldButton.interactable = false;
        }
        else
        {
            weapon1GoldButton.interactable = true;
        }
        weapon2GoldButton.onClick = WeaponList [index].itemList [1].buyWithGold;
        if (GameManager.Instance._playerData.myPrizes["GoldSlime"].amount < GameManager.Instance._gameData.powerups[WeaponList[index].name].cost[3])
        {
            weapon2GoldButton.interactable = false;
        }
        else
        {
            weapon2GoldButton.interactable = true;
        }
        weapon3GoldButton.onClick = WeaponList [index].itemList [2].buyWithGold;
        if (GameManager.Instance._playerData.myPrizes["GoldSlime"].amount < GameManager.Instance._gameData.powerups[WeaponList[index].name].cost[4])
        {
            weapon3GoldButton.interactable = false;
        }
        else
        {
            weapon3GoldButton.interactable = true;
        }

        // Bundle size labels are fixed text and are not read from winnableAmounts.
        weapon1Amount.text = "2";
        weapon2Amount.text = "5";
        weapon3Amount.text = "10";
    }

    //To buy a weapon in exchange for gold, first confirm it.
    public void OpenConfirmationPanel(int powerupBundleIndex)
    {
        // Stores the bundle index for PurchaseWeaponGold. The DoYouWantToBuy format gets three
        // values: the bundle amount, the translated powerup name and the gold cost, all for the
        // previewed powerup.
        ResetAnimations();
        powerupBundleSelected = powerupBundleIndex;
        confirmationPanel.SetActive(true);
        saleDetails.text = string.Format(LanguageManager.Instance.GetText("DoYouWantToBuy"), 
            GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].winnableAmounts[powerupBundleIndex].ToString(),
            LanguageManager.Instance.GetText(GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].name),
            GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].cost[powerupBundleIndex].ToString());
        saleDetails.font = LanguageManager.Instance.GetFont(1);
    }

    /// <summary>
    /// Close the confirmation
    /// </summary>
    public void CloseConfirmationPanel()
    {
        confirmationPanel.SetActive(false);
    }

    public void PurchaseWeaponGold()
	{
        // Reads powerupSelected and powerupBundleSelected, so a preview and OpenConfirmationPanel
        // must run first.
        CloseConfirmationPanel();
        purchasing = true;
        MainManager.Instance.softLoadingPanel.SetActive(true);

        Debug.Log("Gold Amount is " + GameManager.Instance._playerData.myPrizes["GoldSlime"].amount);
        Debug.Log("Powerup amount is " + GameManager.Instance._playerData.myPowerups[WeaponList[powerupSelected].name].amount);

        // Gold is checked again here. For example, a balance of 100, a cost of 40 and a winnable
        // amount of 5 leave 60 gold and add 5 to stock. The cost is cast to int for the
        // subtraction.
        if (GameManager.Instance._playerData.myPrizes["GoldSlime"].amount >= GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].cost[powerupBundleSelected])
        {
            GameManager.Instance._playerData.myPrizes["GoldSlime"].amount -= (int)GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].cost[powerupBundleSelected];
            GameManager.Instance._playerData.myPowerups[WeaponList[powerupSelected].name].amount += GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].winnableAmounts[powerupBundleSelected];
            // Saves right after changing gold and stock, before the displays and analytics are
            // updated.
            MainManager.Instance.Save();
            GoldPanelManager.Instance.UpdateGoldDisplay();
            currentStock.text = GameManager.Instance._playerData.myPowerups[WeaponList[powerupSelected].name].amount.ToString();

            string eventName = "PowerupPurchaseWithGold";
            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties.Add("Category", "Powerup");
            properties.Add("Item", WeaponList[powerupSelected].name);
            properties.Add("BundleIndex", powerupBundleSelected);
            // The analytics event records the balance after the deduction.
            properties.Add("GoldSlimes", GameManager.Instance._playerData.myPrizes["GoldSlime"].amount);
            Analytics.CustomEvent(eventName, properties);

            // Checks all three gold buttons again against the new balance, since the purchase may
            // drop it below other bundle costs.
            if (GameManager.Instance._playerData.myPrizes["GoldSlime"].amount < GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].cost[1])
            {
                weapon1GoldButton.interactable = false;
            }
            else
            {
                weapon1GoldButton.interactable = true;
            }
            if (GameManager.Instance._playerData.myPrizes["GoldSlime"].amount < GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].cost[3])
            {
                weapon2GoldButton.interactable = false;
            }
            else
            {
                weapon2GoldButton.interactable = true;
            }
            if (GameManager.Instance._playerData.myPrizes["GoldSlime"].amount < GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].cost[4])
            {
                weapon3GoldButton.interactable = false;
            }
            else
            {
                weapon3GoldButton.interactable = true;
            }
        }
        
        // go thruogh all the combinations to perform certain animations
        if (powerupBundleSelected == 1) {
			// The bundle index picks the slot effects: 1, 3 and 4 drive slots 1, 2 and 3. Any
			// other index plays no animation and shows no message.
			weapon1Animator.SetBool ("Buy", true);
            weapon1Burst.SetActive(true);
            productPurchased.SetActive(true);
            productPurchasedText.text = "You got " + WeaponList[powerupSelected].name + " x" + GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].winnableAmounts[powerupBundleSelected].ToString();
        } else if (powerupBundleSelected == 3) {
			weapon2Animator.SetBool ("Buy", true);
            weapon2Burst.SetActive(true);
            productPurchased.SetActive(true);
            productPurchasedText.text = "You got " + WeaponList[powerupSelected].name + " x" + GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].winnableAmounts[powerupBundleSelected].ToString();
        } else if (powerupBundleSelected == 4) {
			weapon3Animator.SetBool ("Buy", true);
            weapon3Burst.SetActive(true);
            productPurchased.SetActive(true);
            productPurchasedText.text = "You got " + WeaponList[powerupSelected].name + " x" + GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].winnableAmounts[powerupBundleSelected].ToString();
        }
        SFXManager.Instance.PlayClip("Purchase");
        SFXManager.Instance.PlayClip("Applause");
        // goldUpdate refreshes its own display in addition to GoldPanelManager's; after that, the
        // busy flag and the loading panel are cleared.
        goldUpdate.UpdateGold();
        purchasing = false;
        MainManager.Instance.softLoadingPanel.SetActive(false);
	}

    /// <summary>
    /// to buy a bunch of weapons in exchange for money
    /// </summary>
    /// <param name="powerupBundleIndex"></param>
    public void PurchaseWeaponCash(int powerupBundleIndex)
    {
        // Only starts the store purchase with the storeName entry at the given bundle index of the
        // previewed powerup. The reward, save and clearing of the busy state happen in
        // PurchaseCompleteConsumable or PurchaseFailed.
        ResetAnimations();
        purchasing = true;
        MainManager.Instance.softLoadingPanel.SetActive(true);
        iapManager.BuyConsumable(GameManager.Instance._gameData.powerups[WeaponList[powerupSelected].name].storeName[powerupBundleIndex]);
    }

    /// <summary>
    /// non consumables purchase with gold dont exist on the app. so no behaviour is defined for it
    /// </summary>
    public void PurchaseBuildingGold()
    {
    }
    /// <summary>
    /// Wrapper function for non consumables purchases with cash
    /// </summary>
    public void PurchaseBuildingCash()
    {
        // Requests the building at buildingSelected in the selected city.
        // PurchaseCompleteNonConsumable later uses the same indices to refresh the popup.
        purchasing = true;
        MainManager.Instance.softLoadingPanel.SetActive(true);
        iapManager.BuyNonConsumable(CityList[citySelected].itemList[buildingSelected].name);
    }

    /// <summary>
    /// Complete a consumables purchase. This is called after the inApp purchase is made by the Store
    /// </summary>
    /// <param name="ProductId"></param>
    public void PurchaseCompleteConsumable(string ProductId)
    {
        // Compares the product id with every store name of every powerup using a case-sensitive
        // ordinal comparison. The matching position i is the bundle index for winnableAmounts and
        // the slot effects. Each match adds its amount, so an id listed twice is credited twice.
        foreach (KeyValuePair<string, PowerupData> entry in GameManager.Instance._gameData.powerups)
        {
            for(int i=0; i<entry.Value.storeName.Count; i++)
            {
                if (string.Equals(ProductId, entry.Value.storeName[i], System.StringComparison.Ordinal)) {
                    Debug.Log("Purchased powerup " + ProductId);
                    GameManager.Instance._playerData.myPowerups[entry.Key].amount += GameManager.Instance._gameData.powerups[entry.Key].winnableAmounts[i];

                    string eventName = "PurchaseCompleteConsumable";
                    Dictionary<string, object> properties = new Dictionary<string, object>();
                    properties.Add("ProductId", ProductId);
                    properties.Add("BundleIndex", i);
                    properties.Add("ProductAmount", GameManager.Instance._playerData.myPowerups[entry.Key].amount);
                    properties.Add("GoldSlimes", GameManager.Instance._playerData.myPrizes["GoldSlime"].amount);
                    Analytics.CustomEvent(eventName, properties);

                    // go thruogh all the combinations to perform certain animations
                    if (i == 1)
                    {
                        // The message shows the raw product id, not a translated powerup name.
                        weapon1Animator.SetBool("Buy", true);
                        weapon1Burst.SetActive(true);
                        productPurchased.SetActive(true);
                        productPurchasedText.text = "You got " + ProductId + " x" + GameManager.Instance._gameData.powerups[entry.Key].winnableAmounts[i].ToString();
                    }
                    else if (i == 3)
                    {
                        weapon2Animator.SetBool("Buy", true);
                        weapon2Burst.SetActive(true);
                        productPurchased.SetActive(true);
                        productPurchasedText.text = "You got " + ProductId + " x" + GameManager.Instance._gameData.powerups[entry.Key].winnableAmounts[i].ToString();
                    }
                    else if (i == 4)
                    {
                        weapon3Animator.SetBool("Buy", true);
                        weapon3Burst.SetActive(true);
                        productPurchased.SetActive(true);
                        productPurchasedText.text = "You got " + ProductId + " x" + GameManager.Instance._gameData.powerups[entry.Key].winnableAmounts[i].ToString();
                    }
                    SFXManager.Instance.PlayClip("Purchase");
                    SFXManager.Instance.PlayClip("Applause");
                }
            }
        }
        // Saves, clears the busy flag and hides the loading panel even when no store name matched.
        MainManager.Instance.Save();
        purchasing = false;  
        MainManager.Instance.softLoadingPanel.SetActive(false);
    }
    /// <summary>
    /// Complete a non consumable purchase
    /// </summary>
    /// <param name="ProductId"></param>
    public void PurchaseCompleteNonConsumable(string ProductId)
    {
        Debug.Log("Purchased building " + ProductId);
        // The product id must equal the building's key in myBuildings, since that key is used to
        // unlock it.
        GameManager.Instance._playerData.myBuildings[ProductId].locked = false;
        MainManager.Instance.Save();

        string eventName = "PurchaseCompleteConsumable";
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add("ProductId", ProductId);
        properties.Add("GoldSlimes", GameManager.Instance._playerData.myPrizes["GoldSlime"].amount);
        Analytics.CustomEvent(eventName, properties);

        // Switches the open popup to its unlocked state and plays the burst and spin, which
        // ShowBuildingDetails resets next time.
        detailsBuy.SetActive(false);
        detailsDescription.color = Color.black;
        burstAnimation.SetActive(true);
        spinAnimation.SetBool("Buy", true);
        // The description comes from buildingSelected, the building whose details were last
        // opened, not from ProductId.
        detailsDescription.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.buildings[CityList[citySelected].itemList[buildingSelected].name].description);
        detailsDescription.font = LanguageManager.Instance.GetFont(1);
        // Rebuilding the city preview swaps the building's outline for its full image in the
        // building list.
        PopulateCityPreview(citySelected);
        SFXManager.Instance.PlayClip("Purchase");
        SFXManager.Instance.PlayClip("Applause");
        purchasing = false;
        MainManager.Instance.softLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Log the purchase failed.
    /// </summary>
    /// <param name="ProductId"></param>

    public void PurchaseFailed(string ProductId)
    {
        // Only resets the busy state; player data is left unchanged, so a new attempt starts
        // fresh.
        Debug.Log("failed to purchase " + ProductId);
        purchasing = false;
        MainManager.Instance.softLoadingPanel.SetActive(false);
    }
    /// <summary>
    /// Play a level
    /// </summary>
    public void PlayLevel()
    {
        // Passes the selected city's name to GameManager before loading the Level1 scene.
        GameManager.Instance.SetLevel(CityList[citySelected].name);
        MainManager.Instance.SwitchScene("Level1");
    }

	/// <summary>
	/// clear all the lists
	/// </summary>
	void ResetList()
    {
        // Also clears powerup purchase effects; only the top list is emptied here, and
        // ResetCityList clears the building list.
        ResetAnimations();
        //delete items in scrollcontent
		foreach (Transform child in selectContentPanel.transform) {
			Destroy(child.gameObject);
		}
    }

    /// <summary>
    /// clear all the lists
    /// </summary>
    void ResetCityList()
    {
        //delete items in scrollcontent
        foreach (Transform child in cityContentPanel.transform)
        {
            // Called from PopulateCityPreview before new building buttons are added.
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Reset the animations for weapons.
    /// </summary>
    void ResetAnimations()
    {
        // Turns off the message, the bursts and each slot's Buy flag, so a later purchase can
        // trigger the animations again.
        productPurchased.SetActive(false);
        weapon1Burst.SetActive(false);
        weapon2Burst.SetActive(false);
        weapon3Burst.SetActive(false);
        weapon1Animator.SetBool("Buy", false);
        weapon2Animator.SetBool("Buy", false);
        weapon3Animator.SetBool("Buy", false);
    }
}
