/*
 * Serializable data for a city menu: each CityName carries a button sprite, a background, click
 * actions and a list of CityItem entries, each with its own sprite, outline and click action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CityItem
{
	public string name;
	public Sprite image;
	public Sprite outline;
	public Button.ButtonClickedEvent thingToDo;
}

[System.Serializable]
public class CityName
{
	public string name;
	public Sprite buttonImage;
	public Button.ButtonClickedEvent thingToDo;
	public Sprite bgImage;
	public List<CityItem> itemList;
}
