using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	private static LevelManager _instance;

	public static LevelManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("LevelManager");
				_instance = go.AddComponent<LevelManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public List<GameObject> buildingsInLevel = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Puts out the city's buildings in a row above the silos' row; a level that is no city plays
	/// on NewYork's.
	/// </summary>
	void Start()
	{
		string city = GameManager.Instance.GetLevel();
		if (!GameManager.Instance._gameData.cities.ContainsKey(city))
		{
			city = "NewYork";
		}
		List<GameObject> buildings = new List<GameObject>();
		foreach (KeyValuePair<string, PlayerBuildingData> building in GameManager.Instance._playerData.myBuildings)
		{
			if (building.Value.city != city)
			{
				continue;
			}
			GameObject go = ObjectPools.Instance.GetPooledObject(building.Key);
			Targetable targetable = go.GetComponent<Targetable>();
			targetable.Heatlh.Value = targetable.Heatlh.MaxValue;
			if (building.Value.locked)
			{
				targetable.ShowOutline();
			}
			else
			{
				buildingsInLevel.Add(go);
			}
			buildings.Add(go);
		}
		PutInRow(buildings, 0.3f);
		PutInRow(ObjectPools.Instance.dictList["silo1biped"], 0.1f);
	}

	void PutInRow(List<GameObject> row, float height)
	{
		for (int i = 0; i < row.Count; i++)
		{
			row[i].transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * (i + 1f) / (row.Count + 1), Screen.height * height, 0));
			row[i].SetActive(true);
		}
	}

	/// <summary>
	/// A tap fires a ready silo at that point, unless the pause panel covers the level. In Tutorial2
	/// it is the shot that steps 3 and 9 wait for, and fires only while touch is not blocked.
	/// </summary>
	void Update()
	{
		string level = GameManager.Instance.GetLevel();
		if (!Input.GetMouseButtonDown(0) || !GameManager.Instance.IsPlaying || level == "Tutorial1" || PanelManager.Instance.pausePanel.activeInHierarchy)
		{
			return;
		}
		if (level == "Tutorial2")
		{
			Tutorial2Manager tutorial = Tutorial2Manager.Instance;
			if (tutorial.fireShot)
			{
				tutorial.NextStep(3);
			}
			if (tutorial.fireVolley)
			{
				tutorial.NextStep(9);
			}
			if (tutorial.blockTouch)
			{
				return;
			}
		}
		Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		foreach (GameObject silo in ObjectPools.Instance.dictList["silo1biped"])
		{
			if (silo.activeInHierarchy && silo.GetComponent<Silo>().CanFire)
			{
				silo.GetComponent<Silo>().ShootAt(point);
				return;
			}
		}
	}
}
