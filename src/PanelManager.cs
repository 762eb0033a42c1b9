/*
 * Drives the in-level UI. At Start it hides the pause and result panels, sets up panels for the
 * two tutorial levels, and locks each powerup button that the player data marks as locked. Update
 * toggles pause on Escape and keeps the second tutorial panel shown while that tutorial is
 * playing. When a level finishes, LevelEnd uses the level name from GameManager to choose a
 * tutorial panel, a one-time cutscene or the results. The other public methods are button
 * handlers, and they set Time.timeScale back to 1, which Pause switches between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelManager : MonoBehaviour
{
    //-------------------------------SINGLETON PATTERN-------------------------------
    private static PanelManager _instance;

    public static PanelManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("PanelManager");
                _instance = go.AddComponent<PanelManager>();
            }
            return PanelManager._instance;
        }

        private set
        {
            PanelManager._instance = value;
        }
    }
    //-------------------------------SINGLETON PATTERN-------------------------------

    //------------------------------REFERENCES-------------------------------
    public GameObject pausePanel;
    public GameObject resultPanel;
    public GameObject tutorialPanel;
    public GameObject tutorial2Panel;
    public GameObject hudPanel;
    public GameObject goldSlimePanel;
    public GameObject progressPanel;
    public GameObject cutScenePanel;
    public GameObject skipTutorialPanel;
    public GameObject exitButton;
    public Button nuke;
    public Button freeze;
    public Button drone;
    public Button shield;
    public GameObject nukeAmount;
    public GameObject freezeAmount;
    public GameObject droneAmount;
    public GameObject shieldAmount;
    public Sprite powerupLock;
    public bool retrying;

    void Start()
    {
        // Registers the scene's own instance so later Instance calls return it instead of creating
        // a bare object, whose inspector references would all be unset.
        Instance = this;
        this.retrying = false;
        this.pausePanel.SetActive(false);
        this.resultPanel.SetActive(false);
        this.skipTutorialPanel.SetActive(false);
        // Tutorial1 hides the HUD, gold slime and progress panels. Tutorial2 shows the HUD but
        // locks every powerup except the nuke, whatever the player data says. Other levels keep
        // these panels as the scene set them.
        if (GameManager.Instance.GetLevel() == "Tutorial1") {
            this.hudPanel.SetActive(false);
            this.goldSlimePanel.SetActive(false);
            this.progressPanel.SetActive(false);
            this.skipTutorialPanel.SetActive(true);
            this.exitButton.SetActive(false);
        } else if (GameManager.Instance.GetLevel() == "Tutorial2") {
            this.hudPanel.SetActive(true);
            this.goldSlimePanel.SetActive(true);
            this.progressPanel.SetActive(false);
            this.freeze.interactable = false;
            this.freeze.image.sprite = this.powerupLock;
            this.freezeAmount.SetActive(false);
            this.drone.interactable = false;
            this.drone.image.sprite = this.powerupLock;
            this.droneAmount.SetActive(false);
            this.shield.interactable = false;
            this.shield.image.sprite = this.powerupLock;
            this.shieldAmount.SetActive(false);
            this.skipTutorialPanel.SetActive(true);
            this.exitButton.SetActive(false);
        }

        // Runs after the level-specific setup and only ever adds locks, so a powerup locked for
        // Tutorial2 stays locked even when the data has it unlocked. The dictionary must hold all
        // four keys, Nuke, Freeze, Drone and Shield, or indexing throws KeyNotFoundException.
        if (GameManager.Instance._playerData.myPowerups["Nuke"].locked)
        {
            this.nuke.interactable = false;
            this.nuke.image.sprite = this.powerupLock;
            this.nukeAmount.SetActive(false);
        }
        if (GameManager.Instance._playerData.myPowerups["Freeze"].locked)
        {
            this.freeze.interactable = false;
            this.freeze.image.sprite = this.powerupLock;
            this.freezeAmount.SetActive(false);
        }
        if (GameManager.Instance._playerData.myPowerups["Drone"].locked)
        {
            this.drone.interactable = false;
            this.drone.image.sprite = this.powerupLock;
            this.droneAmount.SetActive(false);
        }
        if (GameManager.Instance._playerData.myPowerups["Shield"].locked)
        {
            this.shield.interactable = false;
            this.shield.image.sprite = this.powerupLock;
            this.shieldAmount.SetActive(false);
        }
    }

    /// <summary>
    /// Unity calls OnEnable before Start and again on every re-enable, so both panels are hidden
    /// each time this component is enabled again.
    /// </summary>
    void OnEnable()
    {
        // these just reset the panels to be off at the start
        this.pausePanel.SetActive(false);
        this.resultPanel.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape uses the same path as the pause button, so the click sound plays here too.
            this.Pause();
        }
        // Because this runs every frame, hiding tutorial2Panel elsewhere only lasts while
        // IsPlaying is false.
        if (GameManager.Instance.IsPlaying && GameManager.Instance.GetLevel() == "Tutorial2") {
            this.tutorial2Panel.SetActive(true);
        }
    }

    // ----------toggles/interactions to toggle the buttons-----------
    public void LevelEnd(bool won)
    {
        // The won flag is only read for the cutscene cities. A loss there goes straight to
        // ShowResults, and the tutorials and the default case ignore it.
        switch (GameManager.Instance.GetLevel())
        {
            case "Tutorial1":
                    tutorialPanel.SetActive(true);
                    resultPanel.SetActive(false);
                    break;
            case "Tutorial2":
                    // When Tutorial2Manager's showResults is false, this call shows nothing.
                    if (Tutorial2Manager.Instance.showResults) {
                        resultPanel.SetActive(true);
                        this.tutorial2Panel.SetActive(false);
                        this.skipTutorialPanel.SetActive(false);
                    }
                    break;
            case "NewYork":
                    // The flag is cleared and saved as soon as the cutscene opens, so it shows at
                    // most once per save, and later wins here go to ShowResults.
                    if (GameManager.Instance._playerData.showDroneCS && won)
                    {
                        cutScenePanel.SetActive(true);
                        GameManager.Instance._playerData.showDroneCS = false;
                        MainManager.Instance.Save();
                    }
                    else
                    {
                        ShowResults();
                    }
                    break;
            case "Paris":
                    if (GameManager.Instance._playerData.showShieldCS && won)
                    {
                        cutScenePanel.SetActive(true);
                        GameManager.Instance._playerData.showShieldCS = false;
                        MainManager.Instance.Save();
                    }
                    else
                    {
                        ShowResults();
                    }
                    break;
            case "PrincessElisabeth":
                    if (GameManager.Instance._playerData.showFreezeCS && won)
                    {
                        cutScenePanel.SetActive(true);
                        GameManager.Instance._playerData.showFreezeCS = false;
                        MainManager.Instance.Save();
                    }
                    else
                    {
                        ShowResults();
                    }
                    break;
            case "DarEsSalaam":
                    // The ending cutscene needs all three of DarEsSalaam, Dubai and Santiago: the
                    // current city through won, the other two through their beaten flags. For
                    // example, winning here last with the other two beaten and showEndingCS true
                    // shows the ending, while winning here first shows results.
                    if (GameManager.Instance._playerData.showEndingCS 
                        && GameManager.Instance._playerData.myCities["Dubai"].beaten
                        && GameManager.Instance._playerData.myCities["Santiago"].beaten 
                        && won)
                    {
                        cutScenePanel.SetActive(true);
                        GameManager.Instance._playerData.showEndingCS = false;
                        MainManager.Instance.Save();
                    }
                    else
                    {
                        ShowResults();
                    }
                    break;
            case "Dubai":
                    if (GameManager.Instance._playerData.showEndingCS 
                        && GameManager.Instance._playerData.myCities["DarEsSalaam"].beaten 
                        && GameManager.Instance._playerData.myCities["Santiago"].beaten 
                        && won)
                    {
                        cutScenePanel.SetActive(true);
                        GameManager.Instance._playerData.showEndingCS = false;
                        MainManager.Instance.Save();
                    }
                    else
                    {
                        ShowResults();
                    }
                    break;
            case "Santiago":
                    if (GameManager.Instance._playerData.showEndingCS 
                        && GameManager.Instance._playerData.myCities["DarEsSalaam"].beaten 
                        && GameManager.Instance._playerData.myCities["Dubai"].beaten 
                        && won)
                    {
                        cutScenePanel.SetActive(true);
                        GameManager.Instance._playerData.showEndingCS = false;
                        MainManager.Instance.Save();
                    }
                    else
                    {
                        ShowResults();
                    }
                    break;
            // Unlisted levels show the results directly. This case hides tutorial2Panel but leaves
            // tutorialPanel and cutScenePanel as they are, unlike ShowResults.
            default:
                    tutorial2Panel.SetActive(false);
                    resultPanel.SetActive(true);
                    break;
        }
        
    }

    /// <summary>
    /// Hides every overlay that LevelEnd can open, so the results appear alone whichever panel came
    /// first.
    /// </summary>
    public void ShowResults()
    {
        tutorialPanel.SetActive(false);
        cutScenePanel.SetActive(false);
        tutorial2Panel.SetActive(false);
        resultPanel.SetActive(true);
    }

    public void Pause()
    {
        SFXManager.Instance.PlayClip("ButtonClick");
        // Panel visibility and time scale are flipped separately rather than set from one shared
        // state. They stay in step only if nothing else changes them between calls; for example,
        // timeScale 1 with the panel hidden becomes timeScale 0 with the panel shown.
        this.pausePanel.SetActive(!(this.pausePanel.activeInHierarchy));
        // Any nonzero scale counts as running. A scale of 0.5 becomes 0, and 0 goes back to 1, not
        // to the earlier value.
        Time.timeScale = (Time.timeScale == 0 ? 1 : 0); // pause or resume the game
    }


    // ----------button interactions that we can use-----------
    public void Reset()
    {
        // Restores normal time first, so the level runs again if it was paused when the panels
        // close.
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        resultPanel.SetActive(false);
    }

    public void WorldMapQuit()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        // Stats are reported only when the counts are positive. They are read before
        // GameManager.Reset is called.
        if (GameManager.Instance.slimesKilled > 0) {
            SocialMediaManager.Instance.SocialSlimeSlayer(GameManager.Instance.slimesKilled);
        }
        if (GameManager.Instance.goldCollected > 0) {
            SocialMediaManager.Instance.SocialGoldSlimeCollector(GameManager.Instance.goldCollected);
        }
        GameManager.Instance.Reset();
        MainManager.Instance.SwitchScene("WorldMap");
    }

    public void RetryLevel()
    {
        // Start sets retrying back to false, so it stays true only until a Start runs on this
        // component.
        this.retrying = true;
        Time.timeScale = 1f;
        SFXManager.Instance.PlayClip("ResultsButton");
        GameManager.Instance.Reset();
        // Loads the scene named Level1 rather than one chosen by level name. Time.timeScale is
        // global and survives scene loads, which is why it is reset above.
        MainManager.Instance.ReloadScene("Level1");
    }

    public void Quit()
    {
        // Application.Quit does nothing in the Unity editor; it only closes a built player.
        Application.Quit();
    }
}
