/*
 * Fills a prize ticket's display with the localized prize name, an amount for bundle prizes, the
 * category picture and a duplicate mark.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TicketManager : MonoBehaviour
{
	public Text prizeText;
	public Image prizeImage;
	public GameObject duplicateMark;
	// one picture per prize category, in GashaManager's category order (1 Buildings ... 6 Backgrounds)
	public List<Sprite> categoryImages;

	public void SetPrizeImage(string prizeName, int categoryIndex, int bundleIndex, bool isDuplicate)
	{
		prizeText.text = LanguageManager.Instance.GetText(prizeName);
		// Only categories 3 and 5 get an amount: bundleIndex 1 with winnableAmounts [5, 10, 20]
		// appends " x10".
		if (categoryIndex == 3)
		{
			prizeText.text += " x" + GameManager.Instance._gameData.powerups[prizeName].winnableAmounts[bundleIndex];
		}
		else if (categoryIndex == 5)
		{
			prizeText.text += " x" + GameManager.Instance._gameData.prizes[prizeName].winnableAmounts[bundleIndex];
		}
		prizeText.font = LanguageManager.Instance.GetFont(1);
		// Categories count from 1, so category 1 uses categoryImages[0]; 0 or more than the list
		// holds throws.
		prizeImage.sprite = categoryImages[categoryIndex - 1];
		duplicateMark.SetActive(isDuplicate);
	}
}
