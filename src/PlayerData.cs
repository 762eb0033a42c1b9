/*
 * Plain classes for the player's progress, serialized whole as JSON by MainManager for the local
 * save and the cloud. The dictionaries use the same ids as GameData's maps and are filled either
 * from a save or, for a new player, from the game data. DailyMissionManager reads nextIssueTime
 * and myMissions, and the gold displays read myPrizes["GoldSlime"].
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress, written to the local save and the cloud as JSON.
/// </summary>
public class PlayerData
{
	public int version = 1;
	public bool showTutorial = true;
	public bool showNotifications = true;
	public bool showLoadPrompt = true;
	public bool autoSignIn = true;
	public bool showDroneCS = true;
	public bool showShieldCS = true;
	public bool showFreezeCS = true;
	public bool showEndingCS = true;
	/// <summary>
	/// Holds the time server's UTC time plus one day; its default value is earlier than any real
	/// time, so the first check hands out missions.
	/// </summary>
	public DateTime nextIssueTime;
	/// <summary>
	/// Seconds, added every frame while a level is playing.
	/// </summary>
	public float playingTime;
	public int infiniteHighScore;
	public Dictionary<string, PlayerCityData> myCities = new Dictionary<string, PlayerCityData>();
	public Dictionary<string, PlayerBuildingData> myBuildings = new Dictionary<string, PlayerBuildingData>();
	public Dictionary<string, PlayerPowerupData> myPowerups = new Dictionary<string, PlayerPowerupData>();
	public Dictionary<string, PlayerTurretData> myTurrets = new Dictionary<string, PlayerTurretData>();
	public Dictionary<string, PlayerPrizeData> myPrizes = new Dictionary<string, PlayerPrizeData>();
	public Dictionary<string, PlayerBackgroundData> myBackgrounds = new Dictionary<string, PlayerBackgroundData>();
	public Dictionary<string, PlayerMissionData> myMissions = new Dictionary<string, PlayerMissionData>();
}

public class PlayerCityData
{
	public bool locked;
	public bool hidden;
	public string weather;
	public int unlockedBuildings;
	/// <summary>
	/// Counted up once per building of this city when a new player's data is built.
	/// </summary>
	public int totalBuildings;
	public bool perfect;
	public bool beaten;
}

public class PlayerBuildingData
{
	public string city;
	public bool locked;
	public bool targetable;
}

public class PlayerPowerupData
{
	public bool locked;
	public int amount;
}

public class PlayerTurretData
{
	public bool locked;
}

public class PlayerPrizeData
{
	public bool locked;
	public int amount;
}

public class PlayerBackgroundData
{
	public bool locked;
}

public class PlayerMissionData
{
	public string name;
	public bool active;
	/// <summary>
	/// Progress toward the mission: reset to 0 when it is assigned, and changed only while it is
	/// active.
	/// </summary>
	public int count;
	public DateTime lastAssigned;
}
