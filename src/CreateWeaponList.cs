/*
 * Serializable weapon list data. A WeaponName carries its button sprite, preview text, click event
 * and WeaponItem entries. Each WeaponItem holds a preview sprite, cash and gold buy events and a
 * bundle index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

[System.Serializable]
public class WeaponItem
{
    public string name;
    public Sprite previewImage;
    public Button.ButtonClickedEvent buyWithCash;
    public Button.ButtonClickedEvent buyWithGold;
    public int powerupBundleIndex;
}

[System.Serializable]
public class WeaponName
{
    public string name;
    public Sprite buttonImage;
    public string previewDescription;
    public Button.ButtonClickedEvent thingToDo;
    public List<WeaponItem> itemList;
}
