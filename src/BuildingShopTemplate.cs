/*
 * Bundles the icon image and button of one building shop entry; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingShopTemplate : MonoBehaviour
{
	public Image icon;
	public Button button;
}
