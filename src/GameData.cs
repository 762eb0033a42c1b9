/*
 * Plain classes that the game's fixed data is read into, with GameData mapping ids to city,
 * building, mission, category, power-up, turret, prize and background entries. MainManager.Load
 * builds a new player's data from these maps, so each key here becomes a key in the matching
 * PlayerData dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// The game's fixed data (Resources/GameData), each entry by its id; an entry's name is its id.
/// </summary>
public class GameData
{
	public Dictionary<string, CityData> cities;
	public Dictionary<string, BuildingData> buildings;
	public Dictionary<string, MissionData> missions;
	public Dictionary<string, CategoryData> categories;
	public Dictionary<string, PowerupData> powerups;
	public Dictionary<string, TurretData> turrets;
	public Dictionary<string, PrizeData> prizes;
	public Dictionary<string, BackgroundData> backgrounds;
}

public class CityData
{
	public string name;
	public string country;
	public string continent;
	public string unlocksCity;
	/// <summary>
	/// Must be a building id: a new player's data marks that building locked.
	/// </summary>
	public string beatenPrize;
	public int randomWeight;
	public bool hidden;
	public List<int> scoreThresholds;
}

public class BuildingData
{
	public string name;
	/// <summary>
	/// Must be a key of cities, because building a new player's data counts each building into its
	/// city's totalBuildings.
	/// </summary>
	public string city;
	public int size;
	public string description;
	public int randomWeight;
}

public class MissionData
{
	public int count;
	public string description;
	public int goldAmount;
}

public class CategoryData
{
	public string name;
	public int randomWeight;
}

public class PowerupData
{
	public string name;
	public List<string> description;
	public int randomWeight;
	public List<int> bundleRandomWeight;
	public List<int> winnableAmounts;
	public List<float> cost;
	public List<string> storeName;
	/// <summary>
	/// A non-empty list makes the power-up start locked with 0 held; an empty one starts it
	/// unlocked with 3.
	/// </summary>
	public List<string> unlocksAfter;
}

public class PrizeData
{
	public int randomWeight;
	public List<int> winnableAmounts;
}

public class BackgroundData
{
	public int randomWeight;
}
