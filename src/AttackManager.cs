using System.Collections.Generic;
using UnityEngine;

public class AttackManager : MonoBehaviour
{
	private static AttackManager _instance;

	public static AttackManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AttackManager");
				_instance = go.AddComponent<AttackManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public int totalWaves;
	public int slimesPerWave;
	private bool inWave;
	private float waveStart;
	private bool tutorialEnded;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A building has fallen or been eaten: the level is lost once the last one has been eaten.
	/// </summary>
	public void TargetableDestroyed()
	{
		if (GameManager.Instance.IsPlaying && LevelManager.Instance.buildingsInLevel.Count == 0)
		{
			GameManager.Instance.EndGame(false);
		}
	}

	/// <summary>
	/// A random building of the level that has not fallen, or null.
	/// </summary>
	public Targetable StandingBuilding()
	{
		List<Targetable> standing = new List<Targetable>();
		foreach (GameObject building in LevelManager.Instance.buildingsInLevel)
		{
			if (!building.GetComponent<Targetable>().destroyed)
			{
				standing.Add(building.GetComponent<Targetable>());
			}
		}
		return standing.Count == 0 ? null : standing[Random.Range(0, standing.Count)];
	}

	/// <summary>
	/// Sends a wave once the last one is cleared. Infinite has no last wave, Tutorial1 no waves, so
	/// its level ends once, at its start, Tutorial2 one wave and its own end.
	/// </summary>
	void Update()
	{
		GameManager gm = GameManager.Instance;
		string level = gm.GetLevel();
		if (!gm.IsPlaying)
		{
			return;
		}
		if (level == "Tutorial1")
		{
			if (!tutorialEnded)
			{
				tutorialEnded = true;
				gm.EndGame(true);
			}
			return;
		}
		foreach (GameObject slime in ObjectPools.Instance.dictList["Slime"])
		{
			if (slime.activeSelf)
			{
				return;
			}
		}
		if (inWave)
		{
			inWave = false;
			gm.waveCounter++;
			gm.DeclareWaveDuration(Time.time - waveStart);
		}
		if (level == "Tutorial2" && gm.waveCounter > 0)
		{
			return;
		}
		if (level != "Infinite" && level != "Tutorial2" && gm.waveCounter >= totalWaves)
		{
			gm.EndGame(true);
			return;
		}
		inWave = true;
		waveStart = Time.time;
		for (int i = 0; i < slimesPerWave; i++)
		{
			GameObject slime = ObjectPools.Instance.GetPooledObject("Slime");
			slime.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0f, Screen.width), Screen.height, 0));
			slime.GetComponent<BaseSlime>().building = StandingBuilding();
			slime.SetActive(true);
		}
	}
}
