/*
 * Serializable data for the map's continent list: a name, Item entries, a lock icon and a label
 * per continent, and a name, icon and click action per Item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Item
{
	/// <summary>
	/// MapPanelManager looks this name up among the player's cities, so in the "?" continent it
	/// must be a city id.
	/// </summary>
	public string name;
	public Sprite icon;
	public Button.ButtonClickedEvent thingToDo;
}

[System.Serializable]
public class Continent
{
	public string name;
	public List<Item> itemList;
	public GameObject lockIcon;
	public Text UIText;
}
