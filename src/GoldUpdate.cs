/*
 * Shows the "GoldSlime" prize amount in a text, refreshed each time the object is enabled or
 * UpdateGold is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldUpdate : MonoBehaviour
{
	public Text goldText;

	void OnEnable()
	{
		UpdateGold();
	}

	public void UpdateGold()
	{
		goldText.text = GameManager.Instance._playerData.myPrizes["GoldSlime"].amount.ToString();
	}
}
