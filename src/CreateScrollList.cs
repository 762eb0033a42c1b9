/*
 * Drives the world map's continent menu. Start and UpdateContinentLock set each continent's lock
 * icon from its first city, and the "?" continent counts as open once any of its cities is.
 * PopulateLists plays a beep and stops at ContinentLock if the continent is closed. Otherwise it
 * opens the panel, highlights the continent and fills the content panel with one button per
 * visible city, showing name, lock, weather, building count and perfect icons. PlayLevel starts a
 * city after a one second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CreateScrollList : MonoBehaviour
{
    public GameObject sampleButton;
    public GameObject contentPanel;
    public GameObject menuPanel;
    public WorldMapManager worldMapManager;
    public Animator menuAnimator;

    public Sprite iconLock;
    public Sprite playLock;
    public Sprite rainy;
    public Sprite cloudy;
    public Sprite partly;
    public Sprite sunny;

    /// <summary>
    /// Each continent's first item decides its lock state, so every itemList must be non-empty.
    /// </summary>
    public List<Continent> ContinentList;

    void Start()
    {
        foreach (Continent continent in ContinentList)
        {
            if (GameManager.Instance._playerData.myCities[continent.itemList[0].name].locked)
            {
                continent.lockIcon.SetActive(true);
            }
            else
            {
                continent.lockIcon.SetActive(false);
            }
            // The "?" continent overrides the first-city rule: any unlocked city among its items
            // hides the icon.
            if (continent.name == "?")
            {
                foreach (Item city in continent.itemList)
                {
                    if (!GameManager.Instance._playerData.myCities[city.name].locked)
                    {
                        continent.lockIcon.SetActive(false);
                        break;
                    }
                }
            }
        }
    }

    public void PopulateLists(int index)
    {
        SFXManager.Instance.PlayClip("WMBeep");

        // The beep plays even for a closed continent, and ContinentLock may open the locked panel
        // before this returns.
        if (ContinentLock(index))
        { return; }

        OpenPanel();
        ResetList();
        ResetHighlights();
        // The selected continent's label gets a lighter tint, and ResetHighlights puts every label
        // back to the default tint.
        ContinentList[index].UIText.color = new Color32(247, 207, 156, 255);

        GameManager.Instance.updateBuildingCounters();


        foreach (Item item in ContinentList[index].itemList)
        {
            // Hidden cities get no button at all. Locked cities are still shown, but they cannot
            // be clicked.
            if (GameManager.Instance._playerData.myCities[item.name].hidden)
            {
                continue;
            }

            GameObject go = Instantiate(sampleButton);
            SampleButton temp = go.GetComponent<SampleButton>();


            temp.cityName.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[item.name].name) + ", " + LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[item.name].country);
            temp.cityName.font = LanguageManager.Instance.GetFont((int)FontType.SELECTED);
            
            // Locked buttons keep the prefab's click event and are not interactable. Unlocked
            // buttons have their whole onClick replaced by the item's event.
            if (GameManager.Instance._playerData.myCities[item.name].locked)
            {
                temp.icon.sprite = iconLock;
                temp.buttonSprite.sprite = playLock;
                temp.button.interactable = false;
            }
            else
            {
                temp.icon.sprite = item.icon;
                temp.button.onClick = item.thingToDo;
            }

            // Any weather string other than these four leaves the prefab's weather sprite in
            // place.
            if (GameManager.Instance._playerData.myCities[item.name].weather == "rainy")
            {
                temp.weather.overrideSprite = rainy;
            }
            else if (GameManager.Instance._playerData.myCities[item.name].weather == "cloudy")
            {
                temp.weather.overrideSprite = cloudy;
            }
            else if (GameManager.Instance._playerData.myCities[item.name].weather == "partly")
            {
                temp.weather.overrideSprite = partly;
            }
            else if (GameManager.Instance._playerData.myCities[item.name].weather == "sunny")
            {
                temp.weather.overrideSprite = sunny;
            }

            // Stacks the counts on three lines: 3 unlocked of 10 gives "3", "  /" and "    10",
            // each line indented further.
            temp.buildingUnlocked.text = GameManager.Instance._playerData.myCities[item.name].unlockedBuildings + "\n  /\n    " + GameManager.Instance._playerData.myCities[item.name].totalBuildings;

            // A perfect city with all buildings unlocked shows only perfectAllIcon. A perfect city
            // with some buildings still locked shows only perfectIcon, and a city that is not
            // perfect shows neither.
            if (GameManager.Instance._playerData.myCities[item.name].perfect)
            {
                if (GameManager.Instance._playerData.myCities[item.name].unlockedBuildings == GameManager.Instance._playerData.myCities[item.name].totalBuildings)
                {
                    temp.perfectIcon.SetActive(false);
                    temp.perfectAllIcon.SetActive(true);
                }
                else
                {
                    temp.perfectIcon.SetActive(true);
                    temp.perfectAllIcon.SetActive(false);
                }
                
            }
            else
            {
                temp.perfectIcon.SetActive(false);
                temp.perfectAllIcon.SetActive(false);
            }
            
            go.transform.SetParent(contentPanel.transform);
            go.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Returns true when the continent at index may not be opened. Index 0 is never locked. Index 7
    /// is locked only while all its cities are, and it opens no panel. Any other index is locked
    /// when its first city is. In that case the message names the city whose unlocksCity is that
    /// first city, together with its continent, and stays empty if no city matches.
    /// </summary>
    public bool ContinentLock(int index)
    {


        if (index == 0)
        {
            return false;
        }
        if (index == 7)
        {
            bool locked = true;

            foreach (Item item in ContinentList[index].itemList)
            {
                if (!GameManager.Instance._playerData.myCities[item.name].locked)
                {
                    locked = false;
                    break;
                }
            }
            return locked;
        }

        if (GameManager.Instance._playerData.myCities[ContinentList[index].itemList[0].name].locked)
        {
            string show = string.Empty;

            foreach (KeyValuePair<string, CityData> singlecity in GameManager.Instance._gameData.cities)
            {
                if (singlecity.Value.unlocksCity == ContinentList[index].itemList[0].name)
                {
                    show = LanguageManager.Instance.GetText(singlecity.Value.name);
                    show += ", ";
                    show += LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[singlecity.Value.name].continent);

                    break;
                }
            }

            worldMapManager.OpenLockedContinentPanel(show);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Enables the animator and plays the open sound only when the panel was hidden, so a repeat
    /// call stays silent.
    /// </summary>
    public void OpenPanel()
    {
        menuAnimator.enabled = true;
        if (menuAnimator.GetBool("isHidden"))
        {
            SFXManager.Instance.PlayClip("WMOpenPanel");
        }
        menuAnimator.SetBool("isHidden", false);
    }

    /// <summary>
    /// Also clears the highlights; the sound plays only if the panel was showing.
    /// </summary>
    public void ClosePanel()
    {
        ResetHighlights();
        if (!menuAnimator.GetBool("isHidden"))
        {
            SFXManager.Instance.PlayClip("WMOpenPanel");
        }
        menuAnimator.SetBool("isHidden", true);
    }

    public void PlayLevel(string cityId)
    {
        StartCoroutine(PlayLevelCoroutine(cityId));
    }

    IEnumerator PlayLevelCoroutine(string cityId)
    {
        SFXManager.Instance.PlayClip("WMStartLevel");
        // WaitForSeconds runs on scaled time, so a time scale of zero holds back the level switch.
        // The level is set before the scene loads.
        yield return new WaitForSeconds(1);
        GameManager.Instance.SetLevel(cityId);
        MainManager.Instance.SwitchScene("Level1");

    }

    private void ResetList()
    {
        foreach (Transform child in contentPanel.transform)
        {
            Destroy(child.gameObject);
        }
    }

    private void ResetHighlights()
    {
        foreach (Continent continent in ContinentList)
        {
            continent.UIText.color = new Color32(244, 177, 82, 255);
        }
    }

    /// <summary>
    /// Repeats Start's lock icon pass so it can be run again at any time.
    /// </summary>
    public void UpdateContinentLock()
    {
        foreach (Continent continent in ContinentList)
        {
            if (GameManager.Instance._playerData.myCities[continent.itemList[0].name].locked)
            {
                continent.lockIcon.SetActive(true);
            }
            else
            {
                continent.lockIcon.SetActive(false);
            }
            // The mystery continent is open once any of its cities is, as in Start.
            if (continent.name == "?" && continent.itemList.Exists(city => !GameManager.Instance._playerData.myCities[city.name].locked))
            {
                continent.lockIcon.SetActive(false);
            }
        }
    }

}
