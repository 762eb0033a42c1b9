/*
 * Keeps one persistent component that links the game to Google Play Games. It sets up the platform
 * once the WorldMap scene loads, reports achievements, and moves player progress between the local
 * save and a cloud saved-game slot. Cloud work is asynchronous: a public entry point sets the
 * mSaving and mChecking flags and opens a slot. SavedGameOpened then either commits local bytes or
 * reads the slot into SavedGameLoaded, which merges the data or raises a load prompt. Deletion
 * takes its own open-then-delete path. The soft loading panel on MainManager is shown while some
 * of these requests run and hidden by the callback that finishes them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SceneManagement;

public class SocialMediaManager : MonoBehaviour {

    #region Static Instance

    /// <summary>
    /// Holds the first instance assigned. The private setter ignores later assignments, so a second
    /// enabled copy does not replace it.
    /// </summary>
    private static SocialMediaManager _instance = null;
    public static SocialMediaManager Instance {
        get {
            // With no instance yet, first access makes a new GameObject with this component, so
            // callers get a component even when none was placed in a scene.
            if (_instance == null) {
                GameObject go = new GameObject("SocialMediaManager");
                _instance = go.AddComponent<SocialMediaManager>();
            }
            return _instance;
        }
        private set {
            if (_instance == null) {
                _instance = value;
            }
        }
    }
    #endregion

    void Update()
    {

    }

    /// <summary>
    /// Unity calls this after each scene load. Platform setup runs only in the WorldMap scene and
    /// only while the static IsInitialized flag is false, so it happens once per run even across
    /// scene reloads.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (SceneManager.GetActiveScene().name == "WorldMap") {
            Debug.Log("Init of SocialManager");
            if (!IsInitialized) {
                // Saved games must be enabled in the configuration for the SavedGame client that
                // the cloud methods below use.
                PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();
                PlayGamesPlatform.InitializeInstance(config);
                // Activate makes Play Games the active Social platform, which the casts of
                // Social.Active to PlayGamesPlatform further down rely on.
                PlayGamesPlatform.Activate();

                // Sign-in is tried only when the player's data asks for it. Its result is not
                // awaited, and IsInitialized is set right after, whether or not sign-in succeeds.
                if (GameManager.Instance._playerData.autoSignIn && !Social.localUser.authenticated) {
                    Social.localUser.Authenticate((bool success) => {
                        return;
                    });
                }
                IsInitialized = true;
            }
        }
    }

    void OnEnable()
    {
        // Registers this object as the instance if none is set yet, and keeps it alive across
        // scene changes so the cloud callbacks still reach it after a load.
        Instance = this;
        DontDestroyOnLoad(this);
    }

    public void SocialSlimeSlayer(int amount)
    {
        // Achievement calls do nothing unless the platform was set up and the player is signed in.
        // Amount is the number of steps added to the incremental achievement.
        if (IsInitialized && Social.localUser.authenticated) {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_SLIME_EATER_ID", amount, (bool success) => {
                return;
            });
        }

    }

    public void SocialCitySavior()
    {
        if (IsInitialized && Social.localUser.authenticated) {
            // Adds a single step on each call.
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_CITY_SAVIOR_ID", 1, (bool success) => {
                return;
            });
        }
    }

    public void SocialGoldSlimeCollector(int amount)
    {
        if (IsInitialized && Social.localUser.authenticated) {
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_GOLD_SLIME_COLLECTOR_ID", amount, (bool success) => {
                return;
            });
        }
    }

    public void SocialInfinite(int waveCounter)
    {
        if (IsInitialized && Social.localUser.authenticated) {
            // Each threshold is checked on its own, and 100 percent progress unlocks the
            // achievement. A count of 25 reports both, 15 reports only the first, and 9 reports
            // neither.
            if (waveCounter >= 10) {
                Debug.Log("Infinite achievement unlocked");
                Social.ReportProgress("ACHIEVEMENT_INFINITE_10_ID", 100.0f, (bool success) => {
                    return;
                });
            }
            if (waveCounter >= 20) {
                Social.ReportProgress("ACHIEVEMENT_INFINITE_20_ID", 100.0f, (bool success) => {
                    return;
                });
            }
        }
    }

    public void PreConfirmationDeleteSave()
    {
        // When signed in, the delete confirmation opens if a WorldMapManager is in the scene.
        // Otherwise sign-in is tried and a save check runs instead. The confirmation is not opened
        // on that path, so deletion has to be requested again.
        if (Social.localUser.authenticated) {
            WorldMapManager worldmappanel = (WorldMapManager)FindObjectOfType(typeof(WorldMapManager));
            if (worldmappanel) {
                worldmappanel.OpenDeleteConfirmation();
            }
        }
        else {
            MainManager.Instance.softLoadingPanel.SetActive(true);
            // The callback runs the check whether or not sign-in succeeded, then hides the loading
            // panel shown just before.
            Social.localUser.Authenticate((bool success) => {
                CheckForSaveFile();
                MainManager.Instance.softLoadingPanel.SetActive(false);
                return;
            });
        }
    }

    public void DeleteSave()
    {
        // The panel is hidden in OnDeleteSavedGame, which runs once the slot open finishes, on
        // success or failure.
        MainManager.Instance.softLoadingPanel.SetActive(true);
        if (Social.localUser.authenticated) {
            DeleteSavedGame(AutoFileName);
        }
        else {
            // Deletion is tried after the sign-in attempt, whatever its result.
            Social.localUser.Authenticate((bool success) => {
                DeleteSavedGame(AutoFileName);
                return;
            });
        }
    }

    public void AutoSave()
    {
        // A player who is not signed in gets no cloud autosave and no sign-in prompt. The save
        // writes the fixed AutoFileName slot, so each autosave replaces the one before.
        if (Social.localUser.authenticated) {
            SaveToCloud(AutoFileName);
        }
        else {
            return;
        }
    }

    public void QuickLoad()
    {
        // The load prompt is closed first on both paths.
        WorldMapManager loadpanel = (WorldMapManager)FindObjectOfType(typeof(WorldMapManager));
        if (loadpanel) {
            loadpanel.CloseLoadConfirmationPanel();
        }


        if (Social.localUser.authenticated)
        {
            MainManager.Instance.softLoadingPanel.SetActive(true);
            // Both flags false means the opened slot is read and then applied in SavedGameLoaded,
            // which hides the loading panel, as a failure to open or read the slot does.
            mSaving = false;
            mChecking = false;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(AutoFileName, DataSource.ReadCacheOrNetwork, SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {
            MainManager.Instance.softLoadingPanel.SetActive(true);
            // When not signed in, no load happens here. After the sign-in attempt a check runs,
            // which can reopen the load prompt if the slot holds data and showLoadPrompt is still
            // set.
            Social.localUser.Authenticate((bool success) =>
            {
                CheckForSaveFile();
                MainManager.Instance.softLoadingPanel.SetActive(false);
                return;
            });
        }
    }

    public void CheckForSaveFile()
    {
        if (Social.localUser.authenticated)
        {
            // mChecking routes the open and read callbacks to prompting rather than merging, so
            // SavedGameLoaded only decides whether to offer the load confirmation.
            mSaving = false;
            mChecking = true;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(AutoFileName, DataSource.ReadCacheOrNetwork, SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {
            // The open starts after the sign-in attempt, whatever its result. If it fails,
            // SavedGameOpened treats the check as finding no save.
            Social.localUser.Authenticate((bool success) =>
            {
                mSaving = false;
                mChecking = true;
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(AutoFileName, DataSource.ReadCacheOrNetwork, SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
            return;
            });
        }
    }

    public void Overwrite()
    {
        // Keeps local progress: the prompt flag is cleared and then saved with the rest of the
        // player data through MainManager.
        GameManager.Instance._playerData.showLoadPrompt = false;
        MainManager.Instance.Save();
    }

    /// <summary>
    /// Merges only selected fields into the existing player data, by key. A key in the cloud data
    /// that does not exist locally, from another version of the game, is skipped.
    /// </summary>
    void ProcessCloudData(byte[] cloudData) {
        // An empty slot is not an error. The option panel text is refreshed and local data is left
        // as it is.
        if (cloudData.Length == 0) {
            Debug.Log("No data saved to the cloud yet...");
            OptionPanelManager.Instance.UpdateText();
           
            return;
        }
        // The bytes are decoded with the platform's default encoding and parsed as JSON into a
        // full PlayerData, from which only chosen fields are copied below.
        PlayerData loadGame = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerData>(Encoding.Default.GetString(cloudData));
        if (loadGame != null)
        {
            // Data saved under a different version has its Trailer city entry removed, and perfect
            // reset on every remaining cloud city, before merging.
            if (GameManager.Instance._playerData.version != loadGame.version)
            {
                if (loadGame.myCities.ContainsKey("Trailer"))
                {
                    loadGame.myCities.Remove("Trailer");
                }
                //reset perfect status
                foreach (KeyValuePair<string, PlayerCityData> y in loadGame.myCities)
                {
                    loadGame.myCities[y.Key].perfect = false;
                }
            }
            Debug.Log("Cloud nextIssueTime is " + loadGame.nextIssueTime);
            // These scalar settings are taken from the cloud as they are, overwriting local
            // values.
            GameManager.Instance._playerData.nextIssueTime = loadGame.nextIssueTime;
            GameManager.Instance._playerData.autoSignIn = loadGame.autoSignIn;
            // Buildings are merged before cities because the unlocked count below is computed from
            // the local buildings after they take the cloud flags.
            foreach (KeyValuePair<string, PlayerBuildingData> x in loadGame.myBuildings)
            {
                if (!GameManager.Instance._playerData.myBuildings.ContainsKey(x.Key))
                    continue;
                GameManager.Instance._playerData.myBuildings[x.Key].targetable = x.Value.targetable;
                GameManager.Instance._playerData.myBuildings[x.Key].locked = x.Value.locked;
            }
            foreach (KeyValuePair<string, PlayerCityData> x in loadGame.myCities)
            {
                if (!GameManager.Instance._playerData.myCities.ContainsKey(x.Key))
                    continue;
                GameManager.Instance._playerData.myCities[x.Key].locked = x.Value.locked;
                GameManager.Instance._playerData.myCities[x.Key].beaten = x.Value.beaten;
                GameManager.Instance._playerData.myCities[x.Key].weather = x.Value.weather;
                GameManager.Instance._playerData.myCities[x.Key].totalBuildings = x.Value.totalBuildings;

                // unlockedBuildings is recomputed rather than copied. It counts local buildings
                // whose city field equals this city's key and that are both unlocked and
                // targetable. For example, a city with four buildings, two unlocked and
                // targetable, one unlocked but not targetable and one locked, gets 2.
                int unlockedNumber = 0;
                foreach (KeyValuePair<string, PlayerBuildingData> y in GameManager.Instance._playerData.myBuildings)
                {
                    if (y.Value.city== x.Key && !y.Value.locked && y.Value.targetable)
                    {
                        unlockedNumber++;
                    }
                }
                GameManager.Instance._playerData.myCities[x.Key].unlockedBuildings = unlockedNumber;
            }

            // Powerups take both lock state and amount. Turrets and backgrounds below take only
            // lock state.
            foreach (KeyValuePair<string, PlayerPowerupData> x in loadGame.myPowerups) {
                if (!GameManager.Instance._playerData.myPowerups.ContainsKey(x.Key))
                    continue;
                GameManager.Instance._playerData.myPowerups[x.Key].locked = x.Value.locked;
                GameManager.Instance._playerData.myPowerups[x.Key].amount = x.Value.amount;
            }

            foreach (KeyValuePair<string, PlayerTurretData> x in loadGame.myTurrets) {
                if (!GameManager.Instance._playerData.myTurrets.ContainsKey(x.Key))
                    continue;
                GameManager.Instance._playerData.myTurrets[x.Key].locked = x.Value.locked;
            }
            // Prizes take lock state and amount. The logs show the cloud amount and the local
            // amount before and after the copy.
            foreach (KeyValuePair<string, PlayerPrizeData> x in loadGame.myPrizes) {
                if (!GameManager.Instance._playerData.myPrizes.ContainsKey(x.Key))
                    continue;
                Debug.Log("From cloud Prize data is " + x.Key + " amount is " + x.Value.amount);
                Debug.Log("From before Prize data is " + x.Key + " amount is " + GameManager.Instance._playerData.myPrizes[x.Key].amount);
                GameManager.Instance._playerData.myPrizes[x.Key].locked = x.Value.locked;
                GameManager.Instance._playerData.myPrizes[x.Key].amount = x.Value.amount;
                Debug.Log("From after Prize data is " + x.Key + " amount is " + GameManager.Instance._playerData.myPrizes[x.Key].amount);
            }

            foreach (KeyValuePair<string, PlayerBackgroundData> x in loadGame.myBackgrounds)
            {
                if (!GameManager.Instance._playerData.myBackgrounds.ContainsKey(x.Key))
                    continue;
                GameManager.Instance._playerData.myBackgrounds[x.Key].locked = x.Value.locked;
            }

            // Missions take their active flag, progress count and last assigned value.
            foreach (KeyValuePair<string, PlayerMissionData> x in loadGame.myMissions)
            {
                if (!GameManager.Instance._playerData.myMissions.ContainsKey(x.Key))
                    continue;
                GameManager.Instance._playerData.myMissions[x.Key].active = x.Value.active;
                GameManager.Instance._playerData.myMissions[x.Key].count = x.Value.count;
                GameManager.Instance._playerData.myMissions[x.Key].lastAssigned = x.Value.lastAssigned;
            }
        }
        else
        {
            // JSON that yields null leaves local data unchanged and is handled like an empty slot.
            Debug.Log("No data!");
            OptionPanelManager.Instance.UpdateText();
        }
    }

    /*------------------------------------------------------------------------------------------------------------------------------------------------------------------
     * ------------------------------------------------------------------------------------------------------------------------------------------------------------------
     * 
     * 
     * ------------------------------------------------------------------------------------------------------------------------------------------------------------------
     * ------------------------------------------------------------------------------------------------------------------------------------------------------------------
     * 
     * Load from cloud
     * 
     * 
     * ------------------------------------------------------------------------------------------------------------------------------------------------------------------
     * ------------------------------------------------------------------------------------------------------------------------------------------------------------------
     */
    public void LoadFromCloud()
    {
        Debug.Log("Loading game progress from the cloud.");
        // Both flags false sends the chosen slot down the load path: open, read, then merge in
        // SavedGameLoaded. The picker lists at most 4 slots and offers neither creating nor
        // deleting one.
        mSaving = false;
        mChecking = false;
        ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Select saved game to load", 4,
                                                                     false, false, SavedGameSelected);

    }

    void SaveToCloud(string filename)
    {
        // Does nothing when not signed in. mSaving makes SavedGameOpened commit local bytes
        // instead of reading.
        if (Social.localUser.authenticated)
        {
            Debug.Log("Saving progress to the cloud...");
            mSaving = true;
            mChecking = false;

            if (filename == null)
            {
                // Without a filename, let the player pick or create a save slot.
                ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Save game progress", 4,
                                                                     true, true, SavedGameSelected);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
            }
        }
    }

    public void SavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        // Any other status, such as the player closing the picker, only logs a warning. The flags
        // stay as the caller set them.
        if (status == SelectUIStatus.SavedGameSelected)
        {
            String filename = game.Filename;
            // handle selected game save
            Debug.Log("opening saved game:  " + game);
            if (mSaving)
            {
                // if we are saving and the player created a new save slot the filename is empty
                // so here we generate one
                if (filename == null || filename.Length == 0)
                {
                    // The generated name is "save" followed by the DateTime.ToBinary value of the
                    // current local time, so it varies with the moment it is made.
                    filename = "save" + DateTime.Now.ToBinary();
                }
            }
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename,
                                                         DataSource.ReadCacheOrNetwork, SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {

            Debug.LogWarning("Error selecting save game: " + status);
        }
    }

    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // Success branches on mSaving: a save commits, and otherwise the opened slot is read.
        // Reading serves both checks and loads, which mChecking tells apart later.
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game.

            if (mSaving)
            {
                // The payload is whatever MainManager.ToBytes returns.
                byte[] dataToSave = MainManager.Instance.ToBytes();
                // we are saving... create the delta
                TimeSpan totalPlaytime = TimeSpan.FromSeconds(GameManager.Instance._playerData.playingTime);

                // Played time matters beyond display. The UseLongestPlaytime strategy used on
                // every open here keeps the version with the longest played time when versions
                // conflict. So playingTime seconds (3600 gives one hour) must grow for newer saves
                // to win.
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                builder = builder.WithUpdatedPlayedTime(totalPlaytime)
                    .WithUpdatedDescription("Saved Game at " + DailyMissionManager.Instance.NtpTime());
                SavedGameMetadataUpdate updatedMetadata = builder.Build();
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, dataToSave, SavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
        else
        {
            // handle error
            Debug.LogWarning("Error opening game: " + status);
            // When a check cannot open the slot, it counts as having no cloud save: the prompt is
            // turned off and progress is saved locally. A load that cannot open it hides its panel.
            if (mChecking)
            {
                GameManager.Instance._playerData.showLoadPrompt = false;
                MainManager.Instance.Save();
            }
            else if (!mSaving)
            {
                MainManager.Instance.softLoadingPanel.SetActive(false);
            }
        }
    }

    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // On the load path the merge, the UI refresh and the local save run in this order, so
            // the saved file already holds the merged cloud data.
            if (!mChecking)
            {
                Debug.Log("SaveGameLoaded, success=" + status);
                ProcessCloudData(data);

                // The gold display is redrawn from the merged data, and so are the continent locks
                // when a CreateScrollList is present.
                GoldPanelManager.Instance.UpdateGoldDisplay();
                CreateScrollList csl = (CreateScrollList)FindObjectOfType(typeof(CreateScrollList));
                if (csl) {
                    csl.UpdateContinentLock();
                }

                // The local save right after the merge stores the cloud data, so it lasts through
                // a restart without another cloud read.
                GameManager.Instance._playerData.showLoadPrompt = false;
                MainManager.Instance.Save();
                MainManager.Instance.softLoadingPanel.SetActive(false);
            }
            else
            {
                // A check only raises the prompt while showLoadPrompt is still set and the slot
                // holds a save. Overwrite and a completed load both clear it.
                if (GameManager.Instance._playerData.showLoadPrompt && data.Length > 0) {
                    WorldMapManager loadpanel = (WorldMapManager)FindObjectOfType(typeof(WorldMapManager));
                    if (loadpanel) {
                        loadpanel.OpenLoadConfirmationPanel();
                    }
                }
                
            }
        }
        else
        {
            // handle error
            Debug.LogWarning("Error reading game: " + status);
            // A failed read ends a load by hiding the panel. A failed check is silent and leaves
            // the prompt flag as it was.
            if (!mChecking)
            {
                MainManager.Instance.softLoadingPanel.SetActive(false);
            }
        }
    }

    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Game " + game.Description + " written");
            // The option text is refreshed only when an OptionPanelManager object exists in a
            // loaded scene.
            if (FindObjectsOfType(typeof(OptionPanelManager)).Length > 0)
                OptionPanelManager.Instance.UpdateText();
        }
        else
        {
            // handle error
            Debug.LogWarning("Error saving game: " + status);
        }
    }

    private void DeleteSavedGame(string filename)
    {
        Debug.Log("DeleteSavedGame, started");


        // Deletion needs the slot's metadata, so the slot is opened first and the delete happens
        // in OnDeleteSavedGame.
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(
                   filename,
                   DataSource.ReadCacheOrNetwork,
                   SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
                   OnDeleteSavedGame);
    }

    public void OnDeleteSavedGame(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("OnDeleteSavedGame, success=" + status);
            ((PlayGamesPlatform)Social.Active).SavedGame.Delete(game);
            OptionPanelManager.Instance.UpdateText();
        }
        else
        {
            // handle error
            Debug.LogWarning("Error deleting game: " + status);
        }

        // The loading panel shown by DeleteSave and the delete confirmation are both closed on
        // success and on failure.
        MainManager.Instance.softLoadingPanel.SetActive(false);

        WorldMapManager worldmappanel = (WorldMapManager)FindObjectOfType(typeof(WorldMapManager));
        if (worldmappanel) {
            worldmappanel.CloseDeleteConfirmation();
        }


    }

    /// <summary>
    /// Mode flags read by the async callbacks: saving (mSaving), checking (mChecking) or loading
    /// (both false). Each entry point sets them before opening a slot, so requests must not
    /// overlap, or a later one changes the mode seen by an earlier one's callbacks.
    /// </summary>
    bool mSaving;
    bool mChecking;
    /// <summary>
    /// Static, so the one-time platform setup is remembered across instances and scene loads.
    /// </summary>
    static bool IsInitialized;

    /// <summary>
    /// The single fixed slot used by autosave, quick load, save checks and deletion. LoadFromCloud
    /// and SaveToCloud with a null name use the picker instead.
    /// </summary>
    private string AutoFileName = "savefile";
}
