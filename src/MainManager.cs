using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game data and the player's save, writes the save and switches scenes.
/// </summary>
public class MainManager : MonoBehaviour
{
	private static MainManager _instance;

	public static MainManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("MainManager");
				_instance = go.AddComponent<MainManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public GameObject softLoadingPanel;

	private string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, "save.json"); }
	}

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (GameManager.Instance.IsPlaying)
		{
			GameManager.Instance._playerData.playingTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Fills the game data, then the player's data from the save, or a new player's from the game data.
	/// </summary>
	public void Load()
	{
		GameData game = GameManager.Instance._gameData;
		PlayerData player = GameManager.Instance._playerData;
		JsonConvert.PopulateObject(Resources.Load<TextAsset>("GameData").text, game);
		if (File.Exists(SavePath))
		{
			JsonConvert.PopulateObject(File.ReadAllText(SavePath), player);
			return;
		}

		// The first city is open; a city's beaten prize is locked until won.
		foreach (KeyValuePair<string, CityData> city in game.cities)
		{
			player.myCities[city.Key] = new PlayerCityData { locked = player.myCities.Count > 0, hidden = city.Value.hidden, weather = "rainy" };
		}
		foreach (KeyValuePair<string, BuildingData> building in game.buildings)
		{
			player.myBuildings[building.Key] = new PlayerBuildingData { city = building.Value.city, targetable = true };
			player.myCities[building.Value.city].totalBuildings++;
		}
		foreach (CityData city in game.cities.Values)
		{
			player.myBuildings[city.beatenPrize].locked = true;
		}
		foreach (KeyValuePair<string, PowerupData> powerup in game.powerups)
		{
			bool locked = powerup.Value.unlocksAfter.Count > 0;
			player.myPowerups[powerup.Key] = new PlayerPowerupData { locked = locked, amount = locked ? 0 : 3 };
		}
		foreach (KeyValuePair<string, TurretData> turret in game.turrets)
		{
			player.myTurrets[turret.Key] = new PlayerTurretData { locked = turret.Value.locked };
		}
		foreach (string prize in game.prizes.Keys)
		{
			player.myPrizes[prize] = new PlayerPrizeData();
		}
		foreach (string background in game.backgrounds.Keys)
		{
			player.myBackgrounds[background] = new PlayerBackgroundData { locked = true };
		}
		foreach (string mission in game.missions.Keys)
		{
			player.myMissions[mission] = new PlayerMissionData { name = mission };
		}
		GameManager.Instance.updateBuildingCounters();
	}

	public void Save()
	{
		File.WriteAllBytes(SavePath, ToBytes());
		SocialMediaManager.Instance.AutoSave();
	}

	/// <summary>
	/// The player's data as JSON, in the encoding SocialMediaManager.ProcessCloudData decodes.
	/// </summary>
	public byte[] ToBytes()
	{
		return Encoding.Default.GetBytes(JsonConvert.SerializeObject(GameManager.Instance._playerData));
	}

	public void SwitchScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}

	public void ReloadScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}
}
