/*
 * Keeps per-match score, statistics and the power-up flags in a singleton that persists across
 * scene loads. Start seeds every counter, creates empty game and player data, then calls
 * MainManager.Load; Reset clears the same counters before a match and marks play as running.
 * During play, AddPoints, IncCombo and IncCloseCall accumulate stats and forward progress to daily
 * missions. EndGame records the outcome and hands off to the panel manager unless a retry is
 * underway.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;

[System.Serializable]
public class WavesCitySetup
{
	public string name;
	public bool  waveEnabled;
}

public class TurretData
{
    public string name;
    public int category;
    public bool locked;
    public float cost;
    public int randomWeight;
    public string IAPType;
    public string GoogleIAPName;
    public string AppleIAPName;
}


public class GameManager : MonoBehaviour {

	private static GameManager _instance;
	public int Points { get; private set; }
	public bool IsPlaying { get; private set; }
	public bool HasWon{ get; private set; }
	public int combo1 { get; private set; }
	public int combo2 { get; private set; }
	public int combo3 { get; private set; }
	public int combo4 { get; private set; }
	public int closeSaves { get; private set; }
	public int longestStreak { get; private set; }
	public int buildingSaved { get; private set; }
	public int slimesKilled { get; private set; }
    public int goldCollected { get; set; }
	public int waveCounter { get; set; }
	public float maxWaveDuration;
	public bool perfect { get; set; }
	public bool MissionNotificatonShowned = false;
	private int _currentStreak { get; set; }
	
	public PlayerData _playerData;
	public GameData _gameData;

	/// <summary>
	/// If no instance has been set yet, this builds a new GameObject named Game Manager, adds this
	/// component to it and caches it.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject cm = new GameObject("Game Manager");
				_instance = cm.AddComponent<GameManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public bool frozen = false;
	public bool droning = false;
	public bool nuking = false;
	public bool freezing = false;
	public bool shielding = false;
	public string _level;

	/// <summary>
	/// DontDestroyOnLoad keeps this object through scene switches. Both data objects are created
	/// before MainManager.Load runs, so they already exist when it is called.
	/// </summary>
	public void Start()
	{
		DontDestroyOnLoad (this);
		Instance = this;
		Points = 0;
		_currentStreak = 0;
		combo1 = 0;
		combo2 = 0;
		combo3 = 0;
		combo4 = 0;
		closeSaves = 0;
		longestStreak = 0;
		buildingSaved = 0;
        slimesKilled = 0;
        goldCollected = 0;
		maxWaveDuration = 0;
		waveCounter = 0;
		frozen = false;
		droning = false;
		nuking = false;
		freezing = false;
		shielding = false;
		perfect = true;
		_gameData = new GameData ();
		_playerData = new PlayerData ();
		MissionNotificatonShowned = false;

		MainManager.Instance.Load ();
	}

	/// <summary>
	/// Unlike Start, this sets IsPlaying to true and leaves HasWon and both data objects alone.
	/// EndScreen calls it before it switches scenes.
	/// </summary>
	public void Reset()
	{
		Points = 0;
		IsPlaying = true;
		_currentStreak = 0;
		combo1 = 0;
		combo2 = 0;
		combo3 = 0;
		combo4 = 0;
		closeSaves = 0;
		longestStreak = 0;
		buildingSaved = 0;
		slimesKilled = 0;
		goldCollected = 0;
		maxWaveDuration = 0;
		waveCounter = 0;
		frozen = false;
		droning = false;
		nuking = false;
		freezing = false;
		shielding = false;
		perfect = true;
	}

	public void OnGUI()
	{
		if (!IsPlaying)
		{
			return;
		}
	}

	/// <summary>
	/// While a retry is in progress, no outcome is stored, no social prompt is sent and no end
	/// panel is requested.
	/// </summary>
	public void EndGame(bool won)
	{
		if (!PanelManager.Instance.retrying) {
			IsPlaying = false;
			HasWon = won;
			//don't prompt social media in the Tutorial2 dialogue stage
			if (Instance.GetLevel () != "Tutorial2") {
				if (Instance.slimesKilled > 0) {
					SocialMediaManager.Instance.SocialSlimeSlayer (Instance.slimesKilled);
				}
				if (Instance.goldCollected > 0) {
					SocialMediaManager.Instance.SocialGoldSlimeCollector (Instance.goldCollected);
				}
			}
			PanelManager.Instance.LevelEnd (won);
		}
	}

	/// <summary>
	/// Each call counts as one kill, so slimesKilled rises by one whatever the points value is.
	/// </summary>
	public void AddPoints(int points)
	{
		Points += points;
        slimesKilled++;
	}

	/// <summary>
	/// False is ignored. True counts one close save and advances the CloseSaves mission.
	/// </summary>
	public void IncCloseCall(bool closeCall)
	{
		if (closeCall) {
			DailyMissionManager.Instance.IncrementMission ("CloseSaves");
			closeSaves++;
		}
	}

	/// <summary>
	/// A combo of 0 breaks the streak: the best streak is kept and the current one resets. Values 1
	/// to 4 each extend the streak by one and bump their own counter. A value of 1 shows the
	/// streak, while 2 to 4 show the combo size and also count toward Combos. Other values are
	/// ignored. For example, calls of 1, 2 and 0 give a streak of 1, then 2, leave longestStreak at
	/// 2, and reset the current streak to 0.
	/// </summary>
	public void IncCombo(int combo)
	{
		switch (combo)
		{
			case 0:
				{
					if (_currentStreak > longestStreak)
					{
						longestStreak = _currentStreak;
					}
					_currentStreak = 0;
					break;
				}
			case 1:
				{
					_currentStreak++;
					if (_currentStreak > longestStreak)
					{
						longestStreak = _currentStreak;
					}
					combo1++;
					ComboStreak.Instance.ShowStreak (_currentStreak);
					DailyMissionManager.Instance.HighMission("Streaks" , _currentStreak);
					break;
				}
			case 2:
				{
					_currentStreak++;
					if (_currentStreak > longestStreak)
					{
						longestStreak = _currentStreak;
					}
					combo2++;
					ComboStreak.Instance.ShowCombo (2);
					DailyMissionManager.Instance.IncrementMission("Combos");
					DailyMissionManager.Instance.HighMission("Streaks" , _currentStreak);
					break;
				}
			case 3:
				{
					_currentStreak++;
					if (_currentStreak > longestStreak)
					{
						longestStreak = _currentStreak;
					}
					combo3++;
					ComboStreak.Instance.ShowCombo (3);
					DailyMissionManager.Instance.IncrementMission("Combos");
					DailyMissionManager.Instance.HighMission("Streaks" , _currentStreak);
					break;
				}
			case 4:
				{
					_currentStreak++;
					if (_currentStreak > longestStreak)
					{
						longestStreak = _currentStreak;
					}
					combo4++;
					ComboStreak.Instance.ShowCombo (4);
					DailyMissionManager.Instance.IncrementMission("Combos");
					DailyMissionManager.Instance.HighMission("Streaks" , _currentStreak);
					break;
				}
			default:
				{
					break;
				}
		}
	}

	public void SetLevel(string levelID)
	{
		_level = string.Copy(levelID);
	}

	/// <summary>
	/// When no level has been set, or it is empty, this logs a message and falls back to NewYork.
	/// </summary>
	public string GetLevel()
	{
		if (!string.IsNullOrEmpty (_level)) {
			return _level;
		}
		Debug.Log ("Error Level not set");
		return "NewYork";
	}
	
	public void Freeze()
	{
		frozen = true;
	}

	public void Unfreeze()
	{
		frozen = false;
	}

	/// <summary>
	/// For each city, counts the buildings that belong to it and are both unlocked and targetable,
	/// then stores that count on the city.
	/// </summary>
	public void updateBuildingCounters()
    {
		foreach (KeyValuePair<string, PlayerCityData> city in Instance._playerData.myCities)
		{
			int buildingCount = 0;
			foreach (KeyValuePair<string, PlayerBuildingData> buildingData in Instance._playerData.myBuildings)
			{
				if (buildingData.Value.city == city.Key && buildingData.Value.locked == false && buildingData.Value.targetable == true)
					buildingCount++;
			}

			Instance._playerData.myCities[city.Key].unlockedBuildings = buildingCount;
		}
    }

	/// <summary>
	/// Keeps the largest duration reported since the last reset. For example, reports of 12 then 9
	/// leave 12.
	/// </summary>
	public void DeclareWaveDuration(float duration)
	{
		if (duration > maxWaveDuration)
			maxWaveDuration = duration;
	}

	public void ResetWaveDuration(){
		maxWaveDuration = 0;
	}


}
