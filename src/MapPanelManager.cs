/*
 * Holds the map's continent list and, when asked, hides the lock icon of the continent named "?"
 * once any of its cities is unlocked in the player's data.
 */
using UnityEngine;

public class MapPanelManager : MonoBehaviour
{
	private static MapPanelManager _instance;

	public static MapPanelManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("MapPanelManager").AddComponent<MapPanelManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public CreateScrollList continentList;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Opens the "?" continent once one of its cities is unlocked.
	/// </summary>
	public void RevealSecretLevel()
	{
		foreach (Continent continent in continentList.ContinentList)
		{
			if (continent.name != "?")
			{
				continue;
			}
			foreach (Item city in continent.itemList)
			{
				// Item names must be keys of myCities or the lookup throws; one unlocked city is
				// enough, and this method only ever hides the icon, never shows it.
				if (!GameManager.Instance._playerData.myCities[city.name].locked)
				{
					continent.lockIcon.SetActive(false);
				}
			}
		}
	}
}
