/*
 * Holds a store button's label, icon and Button for other code to fill in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleStoreButton : MonoBehaviour
{
	public Text itemName;
	public Image icon;
	public Button button;
}
