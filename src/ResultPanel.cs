/*
 * Runs the end-of-level results panel. OnEnable fills the front page with this run's stats from
 * GameManager and LevelManager, picks the won, slimed or defeated banner and the buttons, and
 * records daily-mission progress. FrontPaperFlipAnimationFinished then calls InitBackPage, which
 * computes finalScore, grants gold slimes, unlocks cities and powerups, and sends an analytics
 * event. Update counts the score up on screen in five timed stages. After that, SetAnimationFlags2
 * picks the weather animation, progress is saved, and the gold-ad buttons appear. In Infinite
 * mode, FixedUpdate steps through one slime icon per group of waves before it shows the wave count
 * and the gold earned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// The public Text, Image, GameObject, Animator and AudioSource fields are scene references that
/// the code uses without null checks, so each one must be assigned before the panel is enabled.
/// </summary>
public class ResultPanel : MonoBehaviour
{
    /// <summary>
    /// Rewritten every frame while Update interpolates the score stages, so it shows the running
    /// tally rather than only the final number.
    /// </summary>
    public Text totalScoreValue;
    public Text slimesKilledValue;
    /// <summary>
    /// OnEnable fills only one of buildingSavedText and wavesSavedText and clears the other:
    /// wavesSavedText in Infinite mode, buildingSavedText in every other level.
    /// </summary>
    public Text buildingSavedText;
	public Text wavesSavedText;
	/// <summary>
	/// Shows the count of LevelManager.buildingsInLevel for normal levels and
	/// GameManager.waveCounter in Infinite mode.
	/// </summary>
	public Text buildingSavedValue;
    public Text closeSavesValue;
    public Text combosValue;
    public Text streaksValue;
    public Text goldSlimeValue;
    /// <summary>
    /// The heading: a localized city name for normal levels, a fixed "City" text for Tutorial2, or
    /// a wave-count message in Infinite mode.
    /// </summary>
    public Text cityName;
    public Text prizeLocked;
    public Text highScoreValue;
    public Text buildingName;
    /// <summary>
    /// The four threshold labels are filled only when HoldDownWeather runs, just before weatherHelp
    /// is shown.
    /// </summary>
    public Text weatherRainyThreshold;
    public Text weatherCloudyThreshold;
    public Text weatherPartlyThreshold;
    public Text weatherSunnyThreshold;
    public Text buildingHelpText;
    /// <summary>
    /// Holds the Infinite-mode gold amount, written at the end of the icon sequence in
    /// NextInfiniteAnimation; the other prize paths clear it.
    /// </summary>
    public Text textGoldSlimeAmount;
    public Text textGoldSlimeText;
    /// <summary>
    /// Recoloured by the prize code, with one colour paired with the "Locked" text and another with
    /// "Unlocked"; Infinite mode sets it to black.
    /// </summary>
    public Image prizeBackground;

    public GameObject GoldSlimeText;

    /// <summary>
    /// OnEnable leaves exactly one of saved, slimed and defeated active: saved on a win, defeated
    /// on an Infinite loss, slimed on any other loss.
    /// </summary>
    public GameObject saved;
    public GameObject slimed;
    public GameObject defeated;
    public GameObject backpage;
    public GameObject goldSlimeImage;
    public GameObject prizeGoldSlime;
    public GameObject highScore;
    public GameObject newHighScore;
    public GameObject weatherHelp;
    public GameObject buildingHelp;
    public GameObject buildingSunny;
    public GameObject buildingSlime;
    public GameObject PerfectText;
    /// <summary>
    /// Only ever deactivated in InitBackPage.
    /// </summary>
    public GameObject newSticker;
    public GameObject buildingBurst;
    public GameObject NextLevelButton;
    public GameObject WorldMapButton;
    public GameObject RetryButton;
    /// <summary>
    /// AdsButton and NoAdsButton are toggled by Update once the tally is done, and only when this
    /// result granted gold outside Tutorial2.
    /// </summary>
    public GameObject AdsButton;
    public GameObject NoAdsButton;
	public GameObject tutorial3Panel;
	/// <summary>
	/// Activated by OnEnable on a first win of a normal city when no other visible city on the same
	/// continent is still unbeaten.
	/// </summary>
	public GameObject continentUnlocked;
	public Text continentNameUnlocked;

    /// <summary>
    /// Started when the front page finishes flipping and stopped when the last tally stage ends.
    /// </summary>
    public AudioSource scoreTally;

    public Image buildingPrize;
    /// <summary>
    /// Weather animator; SetAnimationFlags2 sets one of toSunny, toPartly, toCloudy or toRainy, and
    /// the Infinite sequence toggles toGreen.
    /// </summary>
    public Animator scoreReveal;
    /// <summary>
    /// Prize animator driven through the bools Unlock, Same, Gold and Zero.
    /// </summary>
    public Animator buldingReveal;

    /// <summary>
    /// slimes and slimeObjects are indexed in parallel by currentInfiniteAnimation, so both need at
    /// least waveCounter / 10 + waveCounter % 10 entries.
    /// </summary>
    public List<Animator> slimes;
    public List<GameObject> slimeObjects;
    public GameObject weatherFront;
    public GameObject weatherBack;
    public GameObject weatherInfinite;
    public GameObject goldBurst;
    public Text weatherInfiniteWaves;

    /// <summary>
    /// Update does nothing until frontFlipAnimationFinished is true, and the first tally stage also
    /// waits for introAnimationFinished.
    /// </summary>
    bool introAnimationFinished = false;
    bool frontFlipAnimationFinished = false;
    /// <summary>
    /// Length of each tally stage; at .3 seconds the whole five-stage count-up takes about 1.5
    /// seconds of frame time.
    /// </summary>
    float pointAnimDurationSec = .3f;
    /// <summary>
    /// Stage flags. Each one is set when its interpolation reaches its target, and each stage's
    /// block only runs once the previous flag is set, so together they form a chain. A flag's name
    /// does not match what its stage adds: the stage that ends by setting slimeScoreAnimation adds
    /// combo points to the target.
    /// </summary>
    bool slimeScoreAnimation = false;
    bool comboScoreAnimation = false;
    bool streaksScoreAnimation = false;
    bool closeSavedScoreAnimation = false;
    bool buildingSavedScoreAnimation = false;
    /// <summary>
    /// Set once, after the final stage has picked the weather and saved; from then on Update only
    /// manages the ad buttons.
    /// </summary>
    bool allAnimationsDone = false;
    /// <summary>
    /// Guards NextLevel against a second tap while the scene reload is pending.
    /// </summary>
    bool nextLeveling = false;
    /// <summary>
    /// While true, FixedUpdate advances the Infinite icon sequence; NextInfiniteAnimation clears it
    /// when the count runs out.
    /// </summary>
    bool doInfiniteAnimation = false;
    /// <summary>
    /// Tens and units of waveCounter, counted down as icons are shown; slow icons are used first.
    /// </summary>
    int numberOfSlow = 0;
    int numberOfRegular = 0;
    /// <summary>
    /// Index of the next icon in slimes and slimeObjects, incremented after every step; OnEnable
    /// does not reset it.
    /// </summary>
    int currentInfiniteAnimation = 0;

    /// <summary>
    /// Copied from GameManager.HasWon in OnEnable and read by every later step, so they all agree
    /// on the outcome.
    /// </summary>
    bool hasWon;
    /// <summary>
    /// Set once the gold multiplier has been applied, which keeps the ad buttons hidden for the
    /// rest of this result.
    /// </summary>
    bool sawAd;

    // tally variables
    int finalScore;
    /// <summary>
    /// Counts FixedUpdate calls; only its value modulo 30 is used, to space out the Infinite icons.
    /// </summary>
    int frames = 0;
    /// <summary>
    /// Gold slimes granted by InitBackPage for this result. It is the base for the ad multiplier
    /// and decides whether ad buttons appear; 0 means none were granted.
    /// </summary>
    int goldAmount = 0;

    /// <summary>
    /// Target of the current tally stage; each finished stage adds the next score component to it.
    /// </summary>
    float currentScore = 0;
    /// <summary>
    /// Start value of the current stage's interpolation, that is, the score shown when the previous
    /// stage ended.
    /// </summary>
    float savedDisplayedScore = 0;
    /// <summary>
    /// Time spent in the current stage; reset to 0 each time a stage finishes.
    /// </summary>
    float pointAnimTimer = 0;

    // Use this for initialization
    void Start()
    {
        // Start runs once, after the first OnEnable. It repeats the flag reset and also zeroes
        // frames, which OnEnable leaves untouched.
        introAnimationFinished = false;
        frontFlipAnimationFinished = false;
        slimeScoreAnimation = false;
        comboScoreAnimation = false;
        buildingSavedScoreAnimation = false;
        closeSavedScoreAnimation = false;
        streaksScoreAnimation = false;
        allAnimationsDone = false;
        nextLeveling = false;
        doInfiniteAnimation = false;
        frames = 0;

    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Fills the front page and sets the banners and buttons. It reads GameManager and LevelManager
    /// state that must already hold the finished run, and it reports mission progress on every
    /// enable.
    /// </summary>
    void OnEnable()
    {
        nextLeveling = false;
        // The back page stays hidden until the flip finishes, when FrontPaperFlipAnimationFinished
        // shows it and fills it.
        backpage.SetActive(false);
        introAnimationFinished = false;
        frontFlipAnimationFinished = false;
        slimeScoreAnimation = false;
        comboScoreAnimation = false;
        buildingSavedScoreAnimation = false;
        closeSavedScoreAnimation = false;
        streaksScoreAnimation = false;
        allAnimationsDone = false;
        doInfiniteAnimation = false;
        sawAd = false;
        goldAmount = 0;
        // Each stat shown here is also a factor in the tally formula: slimes ×5, combos ×20,
        // streak ×10, close saves ×50, buildings or waves ×500.
        slimesKilledValue.text = GameManager.Instance.slimesKilled.ToString();

		if (GameManager.Instance.GetLevel() == "Infinite") {
			wavesSavedText.text = LanguageManager.Instance.GetText("WavesBeaten");
			wavesSavedText.font = LanguageManager.Instance.GetFont (1);
			buildingSavedText.text = string.Empty;
			buildingSavedValue.text = GameManager.Instance.waveCounter.ToString ();
            SocialMediaManager.Instance.SocialInfinite(GameManager.Instance.waveCounter);
		} else {
			wavesSavedText.text = string.Empty;
			buildingSavedText.text = LanguageManager.Instance.GetText("BuildingsSaved");
			buildingSavedText.font = LanguageManager.Instance.GetFont (1);
			// The number of entries in buildingsInLevel is both shown as the saved count and
			// passed to the "Buildings" mission.
			buildingSavedValue.text = LevelManager.Instance.buildingsInLevel.Count.ToString ();
			DailyMissionManager.Instance.AdditionMission("Buildings", LevelManager.Instance.buildingsInLevel.Count);
		}

        closeSavesValue.text = GameManager.Instance.closeSaves.ToString();
        // The three combo tiers are summed for display. For example, combo2 = 2, combo3 = 1 and
        // combo4 = 0 show 3.
        combosValue.text = (GameManager.Instance.combo2 + GameManager.Instance.combo3 + GameManager.Instance.combo4).ToString();
        streaksValue.text = GameManager.Instance.longestStreak.ToString();
        // The "Combos" mission is called once per tier, each time with that tier's own count.
        DailyMissionManager.Instance.AdditionMission("Combos", GameManager.Instance.combo2);
        DailyMissionManager.Instance.AdditionMission("Combos", GameManager.Instance.combo3);
        DailyMissionManager.Instance.AdditionMission("Combos", GameManager.Instance.combo4);
        DailyMissionManager.Instance.HighMission("Streaks", GameManager.Instance.longestStreak);

        if (GameManager.Instance.GetLevel() == "Infinite")
        {
			DailyMissionManager.Instance.IncrementMission("PlayInfinites");
			// The Infinite heading message depends on the wave count (0, 1, or more), and each
			// format string receives that count.
			if (GameManager.Instance.waveCounter == 0) {
				cityName.text = string.Format(LanguageManager.Instance.GetText("GoodTry"), GameManager.Instance.waveCounter.ToString()); 
				cityName.font = LanguageManager.Instance.GetFont(3);
			} else if(GameManager.Instance.waveCounter == 1) {
				cityName.text = string.Format(LanguageManager.Instance.GetText("WellDone"), GameManager.Instance.waveCounter.ToString()); 
				cityName.font = LanguageManager.Instance.GetFont(3);
			} else {
				cityName.text = string.Format(LanguageManager.Instance.GetText("Fantastic"), GameManager.Instance.waveCounter.ToString()); 
				cityName.font = LanguageManager.Instance.GetFont(3);
			}
			buildingName.text = string.Empty;
        }
        else if (GameManager.Instance.GetLevel() == "Tutorial2")
        {
			cityName.text = LanguageManager.Instance.GetText("City");
			cityName.font = LanguageManager.Instance.GetFont(3);
            buildingName.text = string.Empty;
        }
        else
        {
			// Normal levels look the city up in _gameData.cities by the level id; the building
			// name comes from that city's beatenPrize entry in _gameData.buildings.
			cityName.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].name);
			cityName.font = LanguageManager.Instance.GetFont (3);
			buildingName.text = LanguageManager.Instance.GetText (GameManager.Instance._gameData.buildings[GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize].name);
			buildingName.font = LanguageManager.Instance.GetFont (1);
        }

        hasWon = GameManager.Instance.HasWon;

        if (hasWon)
        {

			DailyMissionManager.Instance.IncrementMission("Cities");

            SocialMediaManager.Instance.SocialCitySavior();

			string levelId = GameManager.Instance.GetLevel();
            // Winning Tutorial2 offers only the world map and hides Retry. Other wins show Next
            // only when the city's unlocksCity is not "none", and otherwise show the world map.
            if (GameManager.Instance.GetLevel() == "Tutorial2")
            {
                WorldMapButton.SetActive(true);
                NextLevelButton.SetActive(false);
                RetryButton.SetActive(false);
            }
			else if (GameManager.Instance._gameData.cities[levelId].unlocksCity != "none")
			{
                NextLevelButton.SetActive(true);
                WorldMapButton.SetActive(false);
            }
            else
            {
                NextLevelButton.SetActive(false);
                WorldMapButton.SetActive(true);
            }

            saved.SetActive(true);
            slimed.SetActive(false);
            defeated.SetActive(false);
			if (GameManager.Instance.GetLevel () != "Infinite") {
				
				// Runs only for a first win of a real city. InitBackPage sets beaten = true later,
				// on the flip, so this check still sees the state from before this win.
				if (GameManager.Instance.GetLevel () != "Tutorial2" && GameManager.Instance.GetLevel () != "Tutorial1" && !GameManager.Instance._playerData.myCities [GameManager.Instance.GetLevel ()].beaten) {
					
					// Stays true only if the loop below finds no other visible, unbeaten city on
					// this continent.
					bool checking = true;

					// going through every listo f cities, if the continent matches, is unbeaten, is not this city and is not hidden
					foreach (KeyValuePair<string, CityData> cityData in GameManager.Instance._gameData.cities){
						// A city counts against the continent if it has the same continent, is
						// unbeaten in _playerData, is not hidden, and its name differs from the
						// current level id.
						if (cityData.Value.continent == GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].continent && !GameManager.Instance._playerData.myCities [cityData.Key].beaten && cityData.Value.name != GameManager.Instance.GetLevel () && !cityData.Value.hidden) {
							checking = false;
						}
					}
					if (checking) {
						continentUnlocked.SetActive (true);
						continentNameUnlocked.font = LanguageManager.Instance.GetFont (3);
						// The two continent names that contain spaces map to text keys without
						// spaces; any other continent name is used directly as the text key.
						if (GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].continent == "North America") {
							continentNameUnlocked.text = LanguageManager.Instance.GetText ("NorthAmerica") + " " + LanguageManager.Instance.GetText ("Saved");
						} else if (GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].continent == "South America") {
							continentNameUnlocked.text = LanguageManager.Instance.GetText ("SouthAmerica") + " " + LanguageManager.Instance.GetText ("Saved");
						} else {
							continentNameUnlocked.text = LanguageManager.Instance.GetText (GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].continent) + " " + LanguageManager.Instance.GetText ("Saved");
						}
					}
				}
			}


			
        }
        else
        {
            // On any loss only the world map button is offered; Retry keeps whatever state it
            // already had.
            NextLevelButton.SetActive(false);
            WorldMapButton.SetActive(true);

            if (GameManager.Instance.GetLevel() == "Infinite")
            {
                slimed.SetActive(false);
                defeated.SetActive(true);
            }
            else
            {
                slimed.SetActive(true);
                defeated.SetActive(false);
            }
            saved.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing is tallied, and the gold multiplier is not checked, until the front page has
        // flipped.
        if (!frontFlipAnimationFinished) return;

        // tally code
        if (introAnimationFinished && !slimeScoreAnimation) 
        {
            pointAnimTimer += Time.deltaTime;

            // t is not clamped here, but Mathf.Lerp clamps it to 0..1. For example, after 0.15 s t
            // = 0.5 and the display is halfway; from 0.3 s onward it sits on the target.
            float t = pointAnimTimer / pointAnimDurationSec;
            currentScore = GameManager.Instance.slimesKilled * 5;

            float displayedScore = Mathf.Lerp(savedDisplayedScore, currentScore, t);

            // The stage ends only when the interpolated value reaches the target, which first
            // happens on the frame when t reaches 1.
            if (displayedScore < currentScore)
            {
                totalScoreValue.text = displayedScore.ToString("F0");
                return;
            }
            else
            {
                totalScoreValue.text = displayedScore.ToString("F0");

                pointAnimTimer = 0;
                savedDisplayedScore = displayedScore;
                // Example run: 40 slimes give 200, and 3 combos add 60 to make the next target
                // 260. A streak of 7 then adds 70 (330), 2 close saves add 100 (430), and 4
                // buildings add 2000 (2430). That equals finalScore from InitBackPage.
                currentScore += (GameManager.Instance.combo2 + GameManager.Instance.combo3 + GameManager.Instance.combo4) * 20;
                slimeScoreAnimation = true;
            }

        }

        // Later stages end when the value equals the target, since Mathf.Lerp returns the target
        // once t is clamped to 1.
        if (slimeScoreAnimation && !comboScoreAnimation)
        {
            pointAnimTimer += Time.deltaTime;

            float t = pointAnimTimer / pointAnimDurationSec;

            float displayedScore = Mathf.Lerp(savedDisplayedScore, currentScore, t);

            if (displayedScore != currentScore)
            {
                totalScoreValue.text = displayedScore.ToString("F0");
                return;
            }
            else
            {
                totalScoreValue.text = displayedScore.ToString("F0");

                pointAnimTimer = 0;
                savedDisplayedScore = displayedScore;
                // Next stage's target: add longestStreak × 10.
                currentScore += GameManager.Instance.longestStreak * 10;
                comboScoreAnimation = true;
            }

        }

        if (comboScoreAnimation && !streaksScoreAnimation)
        {
            pointAnimTimer += Time.deltaTime;

            float t = pointAnimTimer / pointAnimDurationSec;

            float displayedScore = Mathf.Lerp(savedDisplayedScore, currentScore, t);

            if (displayedScore != currentScore)
            {
                totalScoreValue.text = displayedScore.ToString("F0");
                return;
            }
            else
            {
                totalScoreValue.text = displayedScore.ToString("F0");

                pointAnimTimer = 0;
                savedDisplayedScore = displayedScore;
                // Next stage's target: add closeSaves × 50.
                currentScore += GameManager.Instance.closeSaves * 50;
                streaksScoreAnimation = true;
            }

        }

        if (streaksScoreAnimation && !closeSavedScoreAnimation)
        {
            pointAnimTimer += Time.deltaTime;

            float t = pointAnimTimer / pointAnimDurationSec;

            float displayedScore = Mathf.Lerp(savedDisplayedScore, currentScore, t);

            if (displayedScore != currentScore)
            {
                totalScoreValue.text = displayedScore.ToString("F0");
                return;
            }
            else
            {
                totalScoreValue.text = displayedScore.ToString("F0");

                pointAnimTimer = 0;
                savedDisplayedScore = displayedScore;
	           	// A win adds 500 per building in buildingsInLevel and a loss adds 500 per wave
	           	// beaten, matching the two finalScore formulas in InitBackPage.
	           	if (hasWon) {
					currentScore += LevelManager.Instance.buildingsInLevel.Count * 500; 
				} else {
					currentScore += GameManager.Instance.waveCounter * 500;
				}
                closeSavedScoreAnimation = true;
            }

        }

        // Last counting stage: animates up to the full score, then plays the applause.
        if (closeSavedScoreAnimation && !buildingSavedScoreAnimation)
        {
            pointAnimTimer += Time.deltaTime;

            float t = pointAnimTimer / pointAnimDurationSec;

            float displayedScore = Mathf.Lerp(savedDisplayedScore, currentScore, t);

            if (displayedScore != currentScore)
            {
                totalScoreValue.text = displayedScore.ToString("F0");
                return;
            }
            else
            {
                totalScoreValue.text = displayedScore.ToString("F0");

                pointAnimTimer = 0;
                savedDisplayedScore = displayedScore;

                buildingSavedScoreAnimation = true;

                SFXManager.Instance.PlayClip("Applause");
            }

        }

        // Runs on a single frame. The weather choice uses currentScore, which equals finalScore by
        // this point, and Save persists the gold, unlocks and weather changes made since the flip.
        if (buildingSavedScoreAnimation && !allAnimationsDone)
        {

            SetAnimationFlags2(currentScore);
            scoreTally.Stop();
            MainManager.Instance.Save();
            GoldPanelManager.Instance.UpdateGoldDisplay();
            allAnimationsDone = true;
        }


        // Checked every frame after the tally, so the Ads or NoAds button follows the ad's load
        // state until an ad has been used.
        if (allAnimationsDone)
        {
            if (goldAmount != 0 && GameManager.Instance.GetLevel() != "Tutorial2")
            {
                if (sawAd)
                {
                    AdsButton.SetActive(false);
                    NoAdsButton.SetActive(false);
                }
                else
                {
                    if (AdsManager.Instance.IsAdLoaded())
                    {
                        AdsButton.SetActive(true);
                        NoAdsButton.SetActive(false);
                    }
                    else
                    {
                        AdsButton.SetActive(false);
                        NoAdsButton.SetActive(true);
                    }
                }
            }
        }


        // Each time the ad manager raises this flag, 3 × goldAmount more gold is added on top of
        // the base grant, making 4× in total. For example, a first win's 30 gold becomes 120. The
        // flag is then cleared and a new ad is requested.
        if (AdsManager.Instance.isUsingGoldMultiplier)
        {
            sawAd = true;
            GameManager.Instance._playerData.myPrizes["GoldSlime"].amount += (goldAmount * 3);
            MainManager.Instance.Save();
            GoldPanelManager.Instance.UpdateGoldDisplay();
            AdsManager.Instance.isUsingGoldMultiplier = false;
            AdsButton.SetActive(false);
            NoAdsButton.SetActive(false);
            AdsManager.Instance.LoadANewAd();
        }

    }


    /// <summary>
    /// Bound to the world-map button: plays a click, calls GameManager.Reset, then switches to the
    /// WorldMap scene.
    /// </summary>
    public void GotoMainMenu()
    {
        SFXManager.Instance.PlayClip("ResultsButton");
        GameManager.Instance.Reset();
        MainManager.Instance.SwitchScene("WorldMap");
    }

    /// <summary>
    /// Reloads the Level1 scene for every level type, after calling GameManager.Reset.
    /// </summary>
    public void RetryLevel()
    {
        SFXManager.Instance.PlayClip("ResultsButton");
        GameManager.Instance.Reset();
        MainManager.Instance.ReloadScene("Level1");
    }

    /// <summary>
    /// The guard stops a double tap from resetting and reloading twice. After a win, the level is
    /// set to the city's unlocksCity before the Level1 scene is reloaded.
    /// </summary>
    public void NextLevel()
    {
        SFXManager.Instance.PlayClip("ResultsButton");
        
        if (!nextLeveling)
        {
            nextLeveling = true;
            
            GameManager.Instance.Reset();
            if (hasWon)
            {
				string levelId = GameManager.Instance.GetLevel();
				if (GameManager.Instance._gameData.cities[levelId].unlocksCity != "none")
				{
					GameManager.Instance.SetLevel(GameManager.Instance._gameData.cities[levelId].unlocksCity);
				} else
				{
					MainManager.Instance.SwitchScene("WorldMap");
				}
            }
			MainManager.Instance.ReloadScene("Level1");
        }


    }

    /// <summary>
    /// Lets the first tally stage begin, provided the front flip has also finished, and plays the
    /// applause at a random pitch between 1.2 and 1.3.
    /// </summary>
    public void OnIntroAnimationFinished()
    {
        introAnimationFinished = true;
        SFXManager.Instance.PlayClipPitch("Applause", 1.2f, 1.3f);
    }

    /// <summary>
    /// Order matters here: the tally sound starts, Update is enabled, and InitBackPage sets
    /// finalScore and goldAmount, which RevealBuilding and the ad logic read later.
    /// </summary>
    public void FrontPaperFlipAnimationFinished()
    {
        scoreTally.Play();
        frontFlipAnimationFinished = true;
        backpage.SetActive(true);
        InitBackPage();
    }

    /// <summary>
    /// The one place that unlocks the prize building for good: a won normal city whose beatenPrize
    /// is still locked, with finalScore at or above scoreThresholds[1]. Tutorial2 only shows Bldg1
    /// as unlocked and does not change saved data.
    /// </summary>
    public void RevealBuilding()
    {
        if (hasWon)
        {
            if (GameManager.Instance.GetLevel() == "Tutorial2")
            {
                // set sprite to reveal
                buildingPrize.sprite = ObjectPools.Instance.GetPooledObjectAll("Bldg1").GetComponent<Targetable>().prizeSprite;
                buildingPrize.SetNativeSize();
                buildingBurst.SetActive(true);
                prizeLocked.text = LanguageManager.Instance.GetText("Unlocked");
				prizeLocked.font = LanguageManager.Instance.GetFont (1);
				prizeBackground.color = new Color32(56,100,165,255);
            }
            else if (GameManager.Instance._playerData.myBuildings[GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize].locked && finalScore >= GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].scoreThresholds[1])
            {
                buldingReveal.SetBool("Unlock", true);
                GameManager.Instance._playerData.myBuildings[GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize].locked = false;
				buildingPrize.sprite = ObjectPools.Instance.GetPooledObjectAll(GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize).GetComponent<Targetable>().prizeSprite;
                buildingBurst.SetActive(true);
                buildingPrize.SetNativeSize();
                prizeLocked.text = LanguageManager.Instance.GetText("Unlocked");
				prizeLocked.font = LanguageManager.Instance.GetFont (1);
                textGoldSlimeAmount.text = string.Empty;
				prizeBackground.color = new Color32(56,100,165,255);
            }
        }


    }

    /// <summary>
    /// Picks Unlock under the same condition RevealBuilding uses, and Same otherwise. It reads the
    /// locked flag, so it has to run before RevealBuilding clears it, or it will always pick Same.
    /// </summary>
    public void StartRevealBuilding()
    {
        if (hasWon)
        {
            if (GameManager.Instance.GetLevel() == "Tutorial2")
            {
                buldingReveal.SetBool("Same", true);
            }
            else if (GameManager.Instance._playerData.myBuildings[GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize].locked)
            {
                if (finalScore >= GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].scoreThresholds[1])
                {
                    buldingReveal.SetBool("Unlock", true);
                }
                else
                {
                    buldingReveal.SetBool("Same", true);
                }
            }
            else
            {
                buldingReveal.SetBool("Same", true);
            }
        }
        else
        {
            buldingReveal.SetBool("Same", true);
        }

    }

    /// <summary>
    /// Computes finalScore and grants gold for this result, updates city, prize and powerup data,
    /// sets up the prize display, and sends the LevelFinished analytics event. Its grants are not
    /// saved here; Update saves them once the tally ends.
    /// </summary>
    public void InitBackPage()
    {

        if (GameManager.Instance.GetLevel() == "Tutorial2")
        {
            tutorial3Panel.SetActive(true);
        }

        highScore.SetActive(false);
        newHighScore.SetActive(false);
        newSticker.SetActive(false);
        buildingBurst.SetActive(false);

        if (hasWon)
        {
            // finalScore on a win: slimes ×5 + buildings ×500 + close saves ×50 + combos ×20 +
            // streak ×10, the same sum the tally builds step by step.
            finalScore = GameManager.Instance.slimesKilled * 5 + LevelManager.Instance.buildingsInLevel.Count * 500 + GameManager.Instance.closeSaves * 50 + (GameManager.Instance.combo2 + GameManager.Instance.combo3 + GameManager.Instance.combo4) * 20 + GameManager.Instance.longestStreak * 10;
            goldSlimeImage.SetActive(true);
            prizeGoldSlime.SetActive(false);
            PerfectText.SetActive(false);
            buildingPrize.enabled = true;
            prizeLocked.fontSize = 60;
            GoldSlimeText.SetActive(false);
            weatherFront.SetActive(true);
            weatherBack.SetActive(true);
            weatherInfinite.SetActive(false);

            if (GameManager.Instance.GetLevel() == "Tutorial2")
            {
                // Tutorial2 always grants 1 gold slime and shows Bldg1's prize sprite as locked;
                // goldAmount stays 0, so no ad buttons appear.
                GameManager.Instance._playerData.myPrizes["GoldSlime"].locked = true;
                GameManager.Instance._playerData.myPrizes["GoldSlime"].amount += 1;
                goldSlimeValue.text = "1";
				goldSlimeValue.font = LanguageManager.Instance.GetFont(1);
				buildingPrize.sprite = ObjectPools.Instance.GetPooledObjectAll("Bldg1").GetComponent<Targetable>().prizeSprite;
                buildingPrize.SetNativeSize();
                prizeBackground.color = new Color32(179, 43, 43, 255);
                prizeLocked.text = LanguageManager.Instance.GetText("Locked");
				prizeLocked.font = LanguageManager.Instance.GetFont(1);
                textGoldSlimeAmount.text = string.Empty;
            }
            else
            {
            
				if (GameManager.Instance.perfect)
				{
					PerfectText.SetActive(true);
					GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].perfect = true;
				}
            
				// Unlocks the following city on every win, not only the first one.
				if (GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].unlocksCity != "none") {
					GameManager.Instance._playerData.myCities [GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].unlocksCity].locked = false;
				}

				// A first win always pays 30 gold whatever the score, marks the city beaten, and
				// then unlocks each powerup whose unlocksAfter cities are all beaten. TrueForAll
				// returns true for an empty list, so a powerup with no unlocksAfter entries
				// unlocks on any first win.
				if (!GameManager.Instance._playerData.myCities [GameManager.Instance.GetLevel ()].beaten) {
					
					// set beaten to true
					GameManager.Instance._playerData.myPrizes ["GoldSlime"].locked = true;
					GameManager.Instance._playerData.myPrizes ["GoldSlime"].amount += 30;
					goldAmount = 30;
					goldSlimeValue.text = "30";
					goldSlimeValue.font = LanguageManager.Instance.GetFont (1);
					GameManager.Instance._playerData.myCities [GameManager.Instance.GetLevel ()].beaten = true;
					foreach (KeyValuePair<string, PowerupData> powerup in GameManager.Instance._gameData.powerups) {
						if (powerup.Value.unlocksAfter.TrueForAll (city => GameManager.Instance._playerData.myCities [city].beaten))
							GameManager.Instance._playerData.myPowerups [powerup.Key].locked = false;
					}
				} else if (finalScore >= GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].scoreThresholds [1]) {
					// Give Big Gold Slime Reward
					GameManager.Instance._playerData.myPrizes ["GoldSlime"].locked = true;
					goldAmount = AttackManager.Instance.totalWaves * 4;
					GameManager.Instance._playerData.myPrizes ["GoldSlime"].amount += goldAmount;
					goldSlimeValue.text = goldAmount.ToString ();
					goldSlimeValue.font = LanguageManager.Instance.GetFont (1);
				} else if (finalScore >= GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].scoreThresholds [0]) {
					GameManager.Instance._playerData.myPrizes ["GoldSlime"].locked = true;
					goldAmount = AttackManager.Instance.totalWaves * 3;
					GameManager.Instance._playerData.myPrizes ["GoldSlime"].amount += goldAmount;
					goldSlimeValue.text = goldAmount.ToString ();
					goldSlimeValue.font = LanguageManager.Instance.GetFont (1);
				} else if (finalScore < GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].scoreThresholds [0]) {
					GameManager.Instance._playerData.myPrizes ["GoldSlime"].locked = true;
					goldAmount = AttackManager.Instance.totalWaves * 2;
					GameManager.Instance._playerData.myPrizes ["GoldSlime"].amount += goldAmount;
					goldSlimeValue.text = goldAmount.ToString ();
					goldSlimeValue.font = LanguageManager.Instance.GetFont (1);
				}




			
				// A locked prize shows its outline sprite and the Locked text whatever the score;
				// both branches set the same display. The switch to the full sprite and Unlocked
				// happens later, in RevealBuilding.
				if (GameManager.Instance._playerData.myBuildings[GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize].locked)
				{
					if (finalScore >= GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].scoreThresholds [1]) {
						
						prizeBackground.color = new Color32 (179, 43, 43, 255);
						prizeLocked.text = LanguageManager.Instance.GetText ("Locked");
						prizeLocked.font = LanguageManager.Instance.GetFont (1);
						textGoldSlimeAmount.text = string.Empty;
						buildingPrize.sprite = ObjectPools.Instance.GetPooledObjectAll (GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].beatenPrize).GetComponent<Targetable > ().outline;
						buildingPrize.SetNativeSize ();
					} else {
						prizeBackground.color = new Color32 (179, 43, 43, 255);
						prizeLocked.text = LanguageManager.Instance.GetText ("Locked");
						prizeLocked.font = LanguageManager.Instance.GetFont (1);
						textGoldSlimeAmount.text = string.Empty;
						buildingPrize.sprite = ObjectPools.Instance.GetPooledObjectAll (GameManager.Instance._gameData.cities [GameManager.Instance.GetLevel ()].beatenPrize).GetComponent<Targetable> ().outline;
						buildingPrize.SetNativeSize ();
					}

				}
				else
				{
					prizeBackground.color = new Color32(56, 100, 165, 255);
					prizeLocked.text = LanguageManager.Instance.GetText("Unlocked");
					prizeLocked.font = LanguageManager.Instance.GetFont(1);
					textGoldSlimeAmount.text = string.Empty;
					buildingPrize.sprite = ObjectPools.Instance.GetPooledObjectAll(GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize).GetComponent<Targetable>().prizeSprite;
					buildingPrize.SetNativeSize();
				}
				
            }
        }
        else
        {
            // A loss grants no gold on a normal level, and the display shows 0.
            goldSlimeValue.text = "0";
            PerfectText.SetActive(false);
			// finalScore on a loss uses waves beaten ×500 in place of buildings saved, matching
			// the tally's fourth stage.
			finalScore = GameManager.Instance.slimesKilled * 5 + GameManager.Instance.waveCounter * 500 + GameManager.Instance.closeSaves * 50 + (GameManager.Instance.combo2 + GameManager.Instance.combo3 + GameManager.Instance.combo4) * 20 + GameManager.Instance.longestStreak * 10;
            // A lost normal city still shows its prize building as locked or unlocked.
            if (GameManager.Instance.GetLevel() != "Infinite")
            {
				goldSlimeImage.SetActive(true);
                prizeGoldSlime.SetActive(false);
                buildingPrize.enabled = true;
                prizeLocked.fontSize = 60;
                GoldSlimeText.SetActive(false);
                weatherFront.SetActive(true);
                weatherBack.SetActive(true);
                weatherInfinite.SetActive(false);
                if (GameManager.Instance._playerData.myBuildings[GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize].locked)
                {
                    prizeBackground.color = new Color32(179, 43, 43, 255);
                    prizeLocked.text = LanguageManager.Instance.GetText("Locked");
					prizeLocked.font = LanguageManager.Instance.GetFont (1);
					textGoldSlimeAmount.text = string.Empty;
					buildingPrize.sprite = ObjectPools.Instance.GetPooledObjectAll(GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize).GetComponent<Targetable>().outline;
                    buildingPrize.SetNativeSize();
                }
                else
                {
                    prizeBackground.color = new Color32(56, 100, 165, 255);
                    prizeLocked.text = LanguageManager.Instance.GetText("Unlocked");
					prizeLocked.font = LanguageManager.Instance.GetFont (1);
                    textGoldSlimeAmount.text = string.Empty;
                    buildingPrize.sprite = ObjectPools.Instance.GetPooledObjectAll(GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].beatenPrize).GetComponent<Targetable>().prizeSprite;
                    buildingPrize.SetNativeSize();
                }

            }
            else
            {
				// Infinite results are reported through Unity's Social API. The callback only logs
				// the outcome; the rest of the method does not wait for it.
				Social.ReportScore(finalScore, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
					// handle success or failure
					Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
				});

                highScore.SetActive(true);
                // A new high score needs a strictly greater score, so a tie keeps the old record
                // and no badge is shown.
                if (finalScore > GameManager.Instance._playerData.infiniteHighScore)
                {
                    newHighScore.SetActive(true);
                    GameManager.Instance._playerData.infiniteHighScore = finalScore;
                }
				else
				{

					newHighScore.SetActive(false);
				}
                weatherFront.SetActive(false);
                weatherBack.SetActive(false);
                weatherInfinite.SetActive(true);
                GoldSlimeText.SetActive(true);
                
                highScoreValue.text = finalScore.ToString();
				highScoreValue.font = LanguageManager.Instance.GetFont(2);
                goldSlimeImage.SetActive(false);
                goldSlimeValue.text = string.Empty;
                prizeBackground.color = new Color32(0,0,0,255);
                prizeLocked.fontSize = 40;
                prizeLocked.text = string.Empty;
				prizeLocked.font = LanguageManager.Instance.GetFont(1);
                textGoldSlimeAmount.text = string.Empty;
				textGoldSlimeAmount.font = LanguageManager.Instance.GetFont(1);
				textGoldSlimeText.font = LanguageManager.Instance.GetFont(1);

                GameManager.Instance._playerData.myPrizes["GoldSlime"].locked = true;
                // Infinite gold is the triangular number of waves: wave n is worth n gold, so 5
                // waves give 1 + 2 + 3 + 4 + 5 = 15, and 0 waves give 0.
                GameManager.Instance._playerData.myPrizes["GoldSlime"].amount += (GameManager.Instance.waveCounter * (GameManager.Instance.waveCounter+1))/2;
                goldAmount = (GameManager.Instance.waveCounter * (GameManager.Instance.waveCounter + 1)) / 2;

                prizeGoldSlime.SetActive(false);
                buildingPrize.enabled = false;
                buildingPrize.SetNativeSize();
            }
        }

        // The GoldSlimes value is the player's total after this result's base grant; gold added
        // later by the ad multiplier is not included.
        string eventName = "LevelFinished";
        var parameters = new Dictionary<string, object>();
        parameters.Add("LevelID", GameManager.Instance.GetLevel());
        parameters.Add("HasWon", hasWon);
        parameters.Add("FinalScore", finalScore);
        parameters.Add("BuildingSaved", LevelManager.Instance.buildingsInLevel.Count);
        parameters.Add("CloseSaves", GameManager.Instance.closeSaves);
        parameters.Add("Combo2", GameManager.Instance.combo2);
        parameters.Add("Combo3", GameManager.Instance.combo3);
        parameters.Add("Combo4", GameManager.Instance.combo4);
        parameters.Add("LongestStreak", GameManager.Instance.longestStreak);
        parameters.Add("GoldSlimes", GameManager.Instance._playerData.myPrizes["GoldSlime"].amount);

        Analytics.CustomEvent(eventName, parameters);
    }

    public void ResultSpinSound()
    {
        SFXManager.Instance.PlayClip("ResultsSpin");
    }

    /// <summary>
    /// Called when the tally ends, with the tallied score. On a normal win it moves the stored city
    /// weather upward only: sunny at or above scoreThresholds[1]; partly at or above
    /// scoreThresholds[0] unless already sunny; otherwise rainy is lifted to cloudy and any better
    /// weather is kept.
    /// </summary>
    public void SetAnimationFlags2(float PresentScore)
    {
        if (hasWon)
        {
            if (GameManager.Instance.GetLevel() == "Tutorial2")
            {
                scoreReveal.SetBool("toPartly", true);
            }
            else if (PresentScore >= GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].scoreThresholds[1])
            {
                scoreReveal.SetBool("toSunny", true);
                GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather = "sunny";
            }
            else if (PresentScore >= GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].scoreThresholds[0])
            {
                scoreReveal.SetBool("toPartly", true);
                if (GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather == "sunny")
                {

                }
                else
                {
                    GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather = "partly";
                }

            }
            else
            {
                scoreReveal.SetBool("toCloudy", true);
                if (GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather == "rainy")
                {
                    GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather = "cloudy";
                }
            }
        }
        else
        {
            if (GameManager.Instance.GetLevel() != "Infinite")
            {
                // A lost normal city plays the rainy animation but leaves the stored weather
                // unchanged.
                scoreReveal.SetBool("toRainy", true);
            }
            else
            {
                // An Infinite loss shows the wave icons instead of a weather result.
                DoAnimationsInfinite();

            }
        }
    }

    /// <summary>
    /// Splits the wave count into tens and units, one icon each. For example, 23 waves give 2 slow
    /// icons and 3 regular ones, so five steps run before the number is revealed.
    /// </summary>
    public void DoAnimationsInfinite()
    {
        numberOfSlow = GameManager.Instance.waveCounter / 10;
        numberOfRegular = GameManager.Instance.waveCounter % 10;
        doInfiniteAnimation = true;
    }

    /// <summary>
    /// Each call shows one icon, slow ones first. The call after the counts reach zero shows the
    /// wave number and the gold and stops the sequence. Zero waves skip the icons and end straight
    /// away with the Zero animation and no gold burst.
    /// </summary>
    public void NextInfiniteAnimation()
    {

        if (GameManager.Instance.waveCounter != 0)
        {
            if (numberOfSlow + numberOfRegular != 0)
            {
                weatherInfiniteWaves.text = string.Empty;
                slimeObjects[currentInfiniteAnimation].SetActive(true);
                scoreReveal.SetBool("toGreen", true);
                if (numberOfSlow > 0)
                {
                    slimes[currentInfiniteAnimation].SetBool("slow", true);
                    SFXManager.Instance.PlayClip("WeatherSlow");
                    numberOfSlow--;
                }
                else
                {
                    slimes[currentInfiniteAnimation].SetBool("regular", true);
                    SFXManager.Instance.PlayClip("WeatherRegular");
                    numberOfRegular--;
                }
            }
            else
            {
                weatherInfiniteWaves.font = LanguageManager.Instance.GetFont(3);
                weatherInfiniteWaves.text = GameManager.Instance.waveCounter.ToString();
				SFXManager.Instance.PlayClip("WeatherInfiniteNumber");
                doInfiniteAnimation = false;

                // Repeats the triangular gold formula from InitBackPage, so the figure shown
                // matches the gold already granted.
                textGoldSlimeAmount.text = ((GameManager.Instance.waveCounter * (GameManager.Instance.waveCounter + 1)) / 2).ToString();
				textGoldSlimeAmount.font = LanguageManager.Instance.GetFont(1);
				textGoldSlimeText.font = LanguageManager.Instance.GetFont(1);
                prizeGoldSlime.SetActive(true);
                buildingPrize.enabled = false;
                buildingPrize.SetNativeSize();
                buldingReveal.SetBool("Gold", true);
                goldBurst.SetActive(true);
            }
        }
        else
        {
            weatherInfiniteWaves.font = LanguageManager.Instance.GetFont(3);
            weatherInfiniteWaves.text = GameManager.Instance.waveCounter.ToString();
			SFXManager.Instance.PlayClip("WeatherInfiniteNumber");
            doInfiniteAnimation = false;

            textGoldSlimeAmount.text = ((GameManager.Instance.waveCounter * (GameManager.Instance.waveCounter + 1)) / 2).ToString();
			textGoldSlimeAmount.font = LanguageManager.Instance.GetFont(1);
			textGoldSlimeText.font = LanguageManager.Instance.GetFont(1);
            prizeGoldSlime.SetActive(true);
            buildingPrize.enabled = false;
            buildingPrize.SetNativeSize();
            buldingReveal.SetBool("Zero", true);
            goldBurst.SetActive(false);
        }



    }

    /// <summary>
    /// Writes only the stored city weather and sets no animator bools. It first lifts rainy to
    /// cloudy, then applies partly (unless already sunny) and sunny by the two thresholds;
    /// Tutorial2 and losses change nothing.
    /// </summary>
    public void SetAnimationFlags(float PresentScore)
    {
        if (hasWon)
        {
            if (GameManager.Instance.GetLevel() == "Tutorial2")
            {

            }
            else
            {
                if (GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather == "rainy")
                {
                    GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather = "cloudy";
                }


                if (PresentScore >= GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].scoreThresholds[0])
                {
                    if (GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather == "sunny")
                    {

                    }
                    else
                    {
                        GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather = "partly";
                    }

                }
                if (PresentScore >= GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].scoreThresholds[1])
                {
                    GameManager.Instance._playerData.myCities[GameManager.Instance.GetLevel()].weather = "sunny";

                }
            }
        }

    }

    /// <summary>
    /// Fonts are set for every level, but Infinite returns before filling the labels, so its
    /// weather help is never shown. Tutorial2 uses the fixed scores 200 and 500; other cities read
    /// their scoreThresholds.
    /// </summary>
    public void HoldDownWeather()
    {
		weatherRainyThreshold.font = LanguageManager.Instance.GetFont(2);
		weatherCloudyThreshold.font = LanguageManager.Instance.GetFont(2);
		weatherPartlyThreshold.font = LanguageManager.Instance.GetFont(2);
		weatherSunnyThreshold.font = LanguageManager.Instance.GetFont(2);
        if (GameManager.Instance.GetLevel() == "Infinite")
            return;

        if (GameManager.Instance.GetLevel() == "Tutorial2")
        {
            weatherRainyThreshold.text = LanguageManager.Instance.GetText("Defeat");
            weatherCloudyThreshold.text = LanguageManager.Instance.GetText("SaveCity");
            weatherPartlyThreshold.text = string.Format(LanguageManager.Instance.GetText("ScoreOf"), "200");
            weatherSunnyThreshold.text = string.Format(LanguageManager.Instance.GetText("ScoreOf"), "500");

        }
        else
        {
            weatherRainyThreshold.text = LanguageManager.Instance.GetText("Defeat");
            weatherCloudyThreshold.text = LanguageManager.Instance.GetText("SaveCity");
            weatherPartlyThreshold.text = string.Format(LanguageManager.Instance.GetText("ScoreOf"), GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].scoreThresholds[0].ToString());
			weatherSunnyThreshold.text = string.Format(LanguageManager.Instance.GetText("ScoreOf"), GameManager.Instance._gameData.cities[GameManager.Instance.GetLevel()].scoreThresholds[1].ToString());
        }
        weatherHelp.SetActive(true);
    }

    public void HoldUpWeather()
    {
        weatherHelp.SetActive(false);
    }

    /// <summary>
    /// Shows help about gold per wave for Infinite and about the sunny unlock for other levels,
    /// each with its matching icon.
    /// </summary>
    public void HoldDownBuilding()
    {
        if (GameManager.Instance.GetLevel() == "Infinite")
        {
			buildingHelpText.text = LanguageManager.Instance.GetText("GoldPerWave");
			buildingHelpText.font = LanguageManager.Instance.GetFont(2);
            buildingSunny.SetActive(false);
            buildingSlime.SetActive(true);
        }
        else
        {
			buildingHelpText.text = LanguageManager.Instance.GetText("UnlockSunny");
			buildingHelpText.font = LanguageManager.Instance.GetFont(2);
            buildingSunny.SetActive(true);
            buildingSlime.SetActive(false);
        }
        buildingHelp.SetActive(true);
    }

    public void HoldUpBuilding()
    {
        buildingHelp.SetActive(false);
    }

    /// <summary>
    /// Steps the Infinite sequence on every 30th physics step. frames is not reset on enable, so
    /// the first step can come sooner than 30 steps after the sequence starts.
    /// </summary>
    void FixedUpdate()
    {
        frames++;
        if (doInfiniteAnimation)
        {
            if(frames % 30 == 0)
            {
                // toGreen is cleared before NextInfiniteAnimation sets it again for the next icon.
                // The index then moves on even after the final step, when the sequence has already
                // stopped.
                scoreReveal.SetBool("toGreen", false);
                NextInfiniteAnimation();
                currentInfiniteAnimation++;
            }
        }
    }

}
