/*
 * Builds fixed-size pools of inactive copies of each prefab at Awake and hands out inactive ones
 * by prefab name. prefabs and counts are parallel lists: counts[i] copies of prefabs[i] go into
 * dictList under that prefab's name, parented to this object. Pools never grow; callers activate
 * what they get and deactivate it to give it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPools : MonoBehaviour
{
	private static ObjectPools _instance;

	public static ObjectPools Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("ObjectPools");
				_instance = go.AddComponent<ObjectPools>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public List<GameObject> prefabs;
	public List<int> counts;
	public Dictionary<string, List<GameObject>> dictList = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		Instance = this;
		for (int i = 0; i < prefabs.Count; i++)
		{
			List<GameObject> pool = new List<GameObject>();
			for (int j = 0; j < counts[i]; j++)
			{
				GameObject go = Instantiate(prefabs[i]);
				// Naming each copy after its prefab drops the "(Clone)" suffix that Instantiate
				// adds.
				go.name = prefabs[i].name;
				go.SetActive(false);
				go.transform.SetParent(transform);
				pool.Add(go);
			}
			// Two prefabs with the same name share a key, so the later pool replaces the earlier
			// one.
			dictList[prefabs[i].name] = pool;
		}
	}

	/// <summary>
	/// An inactive instance of that pool, or null when all are out.
	/// </summary>
	public GameObject GetPooledObject(string name)
	{
		// An unknown pool name throws.
		foreach (GameObject go in dictList[name])
		{
			if (!go.activeSelf)
			{
				return go;
			}
		}
		return null;
	}

	public GameObject GetPooledObjectAll(string name)
	{
		// Returns the first copy whether it is active or not; an empty pool throws.
		return dictList[name][0];
	}
}
