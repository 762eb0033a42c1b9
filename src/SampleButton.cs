/*
 * Holds references to one city button's UI parts, for other code to fill in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleButton : MonoBehaviour
{
	public Text cityName;
	public Image icon;
	public Image buttonSprite;
	public Button button;
	public Image weather;
	public Text buildingUnlocked;
	public GameObject perfectIcon;
	public GameObject perfectAllIcon;
}
