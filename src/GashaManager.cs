/*
 * Runs a gacha draw. A ticket is checked, then a category is picked by a weighted roll over the
 * game data, then an item inside that category. The win is written into the player data, saved,
 * shown through ticketManager and reported as a Unity Analytics event. GetPrize charges through
 * CheckFunds. GetPrizeCheck skips the charge and, for buildings and cities, hands out the first
 * still-locked entry before falling back to the roll. The oneClick flag blocks a second draw until
 * TicketAnimationDone clears it, while the animator and the two animation-done methods move the
 * screen from ticket box to prize panel.
 */
using UnityEngine.Analytics;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GashaManager : MonoBehaviour
{
	/// <summary>
	/// Receives the pressedAnimation bool when a draw starts.
	/// </summary>
	public Animator animator;
	public GameObject ticketPanel;
	public GameObject ticketBox;
	public GameObject informationText;
	public GameObject instructionText;
	public GameObject lowCreditWarning;
	/// <summary>
	/// Receives the drawn prize through SetPrizeImage as name, category index 1 to 6, bundle index
	/// and duplicate flag.
	/// </summary>
	public TicketManager ticketManager;
	/// <summary>
	/// Hidden on enable and shown once the ticket animation finishes, together with the confetti
	/// and applause sounds.
	/// </summary>
	public Canvas particalCanvas;

	/// <summary>
	/// True from the start of prize delivery until TicketAnimationDone; both draw methods set it.
	/// </summary>
	public bool deliveringPrize;
	/// <summary>
	/// Guards against double draws. It is set when a draw passes CheckFunds or enters
	/// GetPrizeCheck. It is cleared by TicketAnimationDone, or by CheckFunds itself when gold runs
	/// short so the player can try again.
	/// </summary>
	private bool oneClick;

	/// <summary>
	/// Puts the panel back to its idle look each time it is enabled and clears both flags, so a
	/// draw cut short by disabling the object does not keep the guard set. A pending free ticket
	/// from AdsManager is spent at once.
	/// </summary>
	private void OnEnable()
	{
		particalCanvas.gameObject.SetActive(false);
		ticketBox.SetActive(true);
		ticketPanel.SetActive(false);
		lowCreditWarning.SetActive(false);
		informationText.SetActive(true);
		instructionText.SetActive(true);

		deliveringPrize = false;
		oneClick = false;

		if (AdsManager.Instance.isUsingFreeTicket)
		{
			GetPrize(true);
		}
	}

	/// <summary>
	/// Returns true only when the draw may go ahead. A free ticket passes at no cost; otherwise 200
	/// GoldSlime are taken, saved and redisplayed. Example: 250 gold leaves 50 and returns true,
	/// while 150 gold shows the low-credit warning and returns false. Every path through the first
	/// branch clears the free-ticket flag, and a call made while oneClick is set returns false
	/// without touching anything.
	/// </summary>
	public bool CheckFunds(bool freeTicket)
	{
		bool output = false;
		if (!oneClick)
		{
			oneClick = true;
			Debug.Log("Goldslimes amount:"+ GameManager.Instance._playerData.myPrizes["GoldSlime"].amount);
			if (freeTicket)
			{
				AdsManager.Instance.isUsingFreeTicket = false;
				output = true;
			}
			else if (GameManager.Instance._playerData.myPrizes["GoldSlime"].amount >= 200)
			{
				// Deducted and saved before the prize is rolled, so the stored balance already
				// reflects the spend when the draw runs.
				GameManager.Instance._playerData.myPrizes["GoldSlime"].amount -= 200;
				MainManager.Instance.Save();
				GoldPanelManager.Instance.UpdateGoldDisplay();
				AdsManager.Instance.isUsingFreeTicket = false;
				output = true;
			}
			else
			{
				oneClick = true;
				Debug.Log("Not enough Gold Slimes");
				lowCreditWarning.SetActive(true);
				AdsManager.Instance.isUsingFreeTicket = false;
				// Released again here so a later press, after topping up, can pass the guard.
				oneClick = false;
				output = false;
			}
		}
		else
		{
			output = false;
		}
		return output;
	}

	public void GetPrize(bool freeTicket)
	{
		// A refused or repeated press leaves the UI and player data untouched.
		if (!CheckFunds(freeTicket))
		{
			return;
		}
		deliveringPrize = true;
		lowCreditWarning.SetActive(false);
		informationText.SetActive(false);
		instructionText.SetActive(false);

		animator.SetBool("pressedAnimation", true);
		// Picks the category, where each category's randomWeight is its share of the total.
		// Example: weights 50, 30 and 20 give 100. A roll of 65 fails 65 < 50 and drops to 15,
		// then 15 < 30 selects the second category. Random.Range with ints excludes the upper
		// bound, so the roll lies between 0 and the total minus 1.
		int totalRandomness = 0;
		foreach (KeyValuePair<string, CategoryData> entry in GameManager.Instance._gameData.categories)
		{
			totalRandomness += entry.Value.randomWeight;
		}

		// At least one category needs a positive weight. With a total of 0 the roll is 0, no entry
		// matches, and category stays null for the Equals checks below.
		int random = UnityEngine.Random.Range(0, totalRandomness);
		string category = null;
		foreach (KeyValuePair<string, CategoryData> entry in GameManager.Instance._gameData.categories)
		{
			if (random < entry.Value.randomWeight)
			{
				category = entry.Value.name;
				break;
			}
			random -= entry.Value.randomWeight;
		}
		Debug.Log("Prize cat is: " + category);

		int bundleTotalWeight = 0;
		int bundleRandom = 0;

		// Filled by whichever branch runs, then passed together to SetPrizeImage and the analytics
		// event.
		string prizeName = null;
		int bundleIndex = 0;
		int prizeRoll = 0;
		int bundleRoll = 0;
		int amount = 0;
		int catIndex = 0;
		bool isDuplicate = false;
		// Each branch repeats the weighted pick over its own game-data table, then unlocks or adds
		// to the entry with the same key in player data, which must hold that key.
		if (category.Equals("Buildings"))
		{
			catIndex = 1;
			foreach (KeyValuePair<string, BuildingData> entry in GameManager.Instance._gameData.buildings)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, BuildingData> entry in GameManager.Instance._gameData.buildings)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					Debug.Log("PRIZE is: " + prizeName);
					// If the building was already unlocked before this win, the player owned it
					// and the result is flagged as a duplicate; setting locked to false again
					// changes nothing.
					if (!GameManager.Instance._playerData.myBuildings[entry.Key].locked)
					{
						isDuplicate = true;
					}
					GameManager.Instance._playerData.myBuildings[entry.Key].locked = false;

					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + prizeName);
		}
		else if (category.Equals("Cities"))
		{
			catIndex = 2;
			foreach (KeyValuePair<string, CityData> entry in GameManager.Instance._gameData.cities)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, CityData> entry in GameManager.Instance._gameData.cities)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					Debug.Log("PRIZE is: " + prizeName);
					if (!GameManager.Instance._playerData.myCities[entry.Key].locked)
					{
						isDuplicate = true;
					}
					GameManager.Instance._playerData.myCities[entry.Key].locked = false;
					// A won city is also made visible, and the map is asked to reveal its secret
					// level.
					GameManager.Instance._playerData.myCities[entry.Key].hidden = false;
					MapPanelManager.Instance.RevealSecretLevel();
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + prizeName);
		}
		else if (category.Equals("Powerups"))
		{
			catIndex = 3;
			foreach (KeyValuePair<string, PowerupData> entry in GameManager.Instance._gameData.powerups)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, PowerupData> entry in GameManager.Instance._gameData.powerups)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					// A second roll inside the chosen powerup uses bundleRandomWeight to pick one
					// of the first three bundles and adds the matching winnableAmounts entry.
					// Example: with weights 60, 30 and 10, a roll of 75 skips bundle 0 and drops
					// to 15, then 15 < 30 chooses bundle 1. Both lists are read at indices up to
					// 2.
					foreach (int entry2 in GameManager.Instance._gameData.powerups[entry.Key].bundleRandomWeight)
					{
						bundleRandom += entry2;
					}
					bundleRoll = UnityEngine.Random.Range(0, bundleRandom);

					for (int i = 0; i < 3; i++)
					{
						if (bundleRoll < GameManager.Instance._gameData.powerups[entry.Key].bundleRandomWeight[i])
						{
							GameManager.Instance._playerData.myPowerups[entry.Key].amount += GameManager.Instance._gameData.powerups[entry.Key].winnableAmounts[i];
							bundleIndex = i;
							break;
						}
						bundleRoll -= GameManager.Instance._gameData.powerups[entry.Key].bundleRandomWeight[i];
					}
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + amount + " " + prizeName);
		}
		else if (category.Equals("Turrets"))
		{
			catIndex = 4;
			foreach (KeyValuePair<string, TurretData> entry in GameManager.Instance._gameData.turrets)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, TurretData> entry in GameManager.Instance._gameData.turrets)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					// Turrets and backgrounds only unlock, and isDuplicate stays false for them.
					GameManager.Instance._playerData.myTurrets[entry.Key].locked = false;
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + prizeName);
		}
		else if (category.Equals("Prizes"))
		{
			catIndex = 5;
			foreach (KeyValuePair<string, PrizeData> entry in GameManager.Instance._gameData.prizes)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, PrizeData> entry in GameManager.Instance._gameData.prizes)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					// A prize amount is picked uniformly from winnableAmounts, unlike the weighted
					// powerup bundles, and its index is reported as the bundle.
					bundleIndex = UnityEngine.Random.Range(0, entry.Value.winnableAmounts.Count);
					amount = entry.Value.winnableAmounts[bundleIndex];
					GameManager.Instance._playerData.myPrizes[entry.Key].locked = false;
					GameManager.Instance._playerData.myPrizes[entry.Key].amount += amount;
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + amount + " " + prizeName);
		}
		else
		{
			// Any category name not matched above, not only backgrounds, ends up here as index 6.
			catIndex = 6;
			foreach (KeyValuePair<string, BackgroundData> entry in GameManager.Instance._gameData.backgrounds)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, BackgroundData> entry in GameManager.Instance._gameData.backgrounds)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					GameManager.Instance._playerData.myBackgrounds[entry.Key].locked = false;
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + prizeName);
		}

		// Saved again after the win so both the spend and the new item persist. The gold display
		// is refreshed because the deduction and any Prizes win change myPrizes.
		MainManager.Instance.Save();
		GoldPanelManager.Instance.UpdateGoldDisplay();
		ticketManager.SetPrizeImage(prizeName, catIndex, bundleIndex, isDuplicate);

		string eventName = "GashaPrize";
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters.Add("Prize", prizeName);
		eventParameters.Add("PrizeCategory", catIndex);
		eventParameters.Add("PrizeBundleIndex", bundleIndex);
		// Reports the GoldSlime balance after the spend and any award.
		eventParameters.Add("GoldSlimes", GameManager.Instance._playerData.myPrizes["GoldSlime"].amount);
		Analytics.CustomEvent(eventName, eventParameters);
	}


	/// <summary>
	/// Draws without calling CheckFunds, so no gold is taken. The category roll and the powerup,
	/// turret, prize and background branches work as in GetPrize. Buildings and cities first hand
	/// out a locked entry in player-data order and use the weighted roll only when none is left.
	/// </summary>
	public void GetPrizeCheck(bool freeTicket)
	{

		// Set directly because CheckFunds is bypassed, so further presses are blocked until
		// TicketAnimationDone.
		oneClick = true;
		deliveringPrize = true;
		lowCreditWarning.SetActive(false);
		informationText.SetActive(false);
		instructionText.SetActive(false);

		animator.SetBool("pressedAnimation", true);
		int totalRandomness = 0;
		foreach (KeyValuePair<string, CategoryData> entry in GameManager.Instance._gameData.categories)
		{
			totalRandomness += entry.Value.randomWeight;
		}

		int random = UnityEngine.Random.Range(0, totalRandomness);
		string category = null;
		foreach (KeyValuePair<string, CategoryData> entry in GameManager.Instance._gameData.categories)
		{
			if (random < entry.Value.randomWeight)
			{
				category = entry.Value.name;
				break;
			}
			random -= entry.Value.randomWeight;
		}
		Debug.Log("Prize cat is: " + category);

		int bundleTotalWeight = 0;
		int bundleRandom = 0;

		string prizeName = null;
		int bundleIndex = 0;
		int prizeRoll = 0;
		int bundleRoll = 0;
		int amount = 0;
		int catIndex = 0;
		bool isDuplicate = false;
		if (category.Equals("Buildings"))
		{
			catIndex = 1;
			foreach (KeyValuePair<string, BuildingData> entry in GameManager.Instance._gameData.buildings)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			// Rolled up front but used only by the fallback below.
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			// Takes the first locked building in dictionary enumeration order and skips any whose
			// game-data weight is 0, so items left out of the roll are never handed out.
			foreach (KeyValuePair<string, PlayerBuildingData> entry in GameManager.Instance._playerData.myBuildings)
			{
				if (entry.Value.locked && GameManager.Instance._gameData.buildings[entry.Key].randomWeight != 0)
				{
					prizeName = entry.Key;
					Debug.Log("PRIZE is: " + prizeName);
					if (GameManager.Instance._playerData.myBuildings[entry.Key].locked)
					{
						isDuplicate = true;
					}
					GameManager.Instance._playerData.myBuildings[entry.Key].locked = false;

					break;
				}
			}
			// Nothing left locked: the weighted roll gives a duplicate, as in GetPrize.
			if (prizeName == null)
			{
				foreach (KeyValuePair<string, BuildingData> entry in GameManager.Instance._gameData.buildings)
				{
					if (prizeRoll < entry.Value.randomWeight)
					{
						prizeName = entry.Key;
						isDuplicate = true;
						break;
					}
					prizeRoll -= entry.Value.randomWeight;
				}
			}
			Debug.Log("PRIZE is: " + prizeName);
		}
		else if (category.Equals("Cities"))
		{
			catIndex = 2;
			foreach (KeyValuePair<string, CityData> entry in GameManager.Instance._gameData.cities)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			// Unlike buildings, any locked city qualifies here, whatever its game weight.
			foreach (KeyValuePair<string, PlayerCityData> entry in GameManager.Instance._playerData.myCities)
			{
				if (entry.Value.locked)
				{
					prizeName = entry.Key;
					Debug.Log("PRIZE is: " + prizeName);
					if (GameManager.Instance._playerData.myCities[entry.Key].locked)
					{
						isDuplicate = true;
					}
					GameManager.Instance._playerData.myCities[entry.Key].locked = false;
					GameManager.Instance._playerData.myCities[entry.Key].hidden = false;
					MapPanelManager.Instance.RevealSecretLevel();
					break;
				}
			}
			// Nothing left locked: the weighted roll gives a duplicate, as in GetPrize.
			if (prizeName == null)
			{
				foreach (KeyValuePair<string, CityData> entry in GameManager.Instance._gameData.cities)
				{
					if (prizeRoll < entry.Value.randomWeight)
					{
						prizeName = entry.Key;
						isDuplicate = true;
						break;
					}
					prizeRoll -= entry.Value.randomWeight;
				}
			}
			Debug.Log("PRIZE is: " + prizeName);
		}
		else if (category.Equals("Powerups"))
		{
			catIndex = 3;
			foreach (KeyValuePair<string, PowerupData> entry in GameManager.Instance._gameData.powerups)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, PowerupData> entry in GameManager.Instance._gameData.powerups)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					foreach (int entry2 in GameManager.Instance._gameData.powerups[entry.Key].bundleRandomWeight)
					{
						bundleRandom += entry2;
					}
					bundleRoll = UnityEngine.Random.Range(0, bundleRandom);

					for (int i = 0; i < 3; i++)
					{
						if (bundleRoll < GameManager.Instance._gameData.powerups[entry.Key].bundleRandomWeight[i])
						{
							GameManager.Instance._playerData.myPowerups[entry.Key].amount += GameManager.Instance._gameData.powerups[entry.Key].winnableAmounts[i];
							bundleIndex = i;
							break;
						}
						bundleRoll -= GameManager.Instance._gameData.powerups[entry.Key].bundleRandomWeight[i];
					}
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + amount + " " + prizeName);
		}
		else if (category.Equals("Turrets"))
		{
			catIndex = 4;
			foreach (KeyValuePair<string, TurretData> entry in GameManager.Instance._gameData.turrets)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, TurretData> entry in GameManager.Instance._gameData.turrets)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					GameManager.Instance._playerData.myTurrets[entry.Key].locked = false;
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + prizeName);
		}
		else if (category.Equals("Prizes"))
		{
			catIndex = 5;
			foreach (KeyValuePair<string, PrizeData> entry in GameManager.Instance._gameData.prizes)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, PrizeData> entry in GameManager.Instance._gameData.prizes)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					amount = entry.Value.winnableAmounts[UnityEngine.Random.Range(0, entry.Value.winnableAmounts.Count)];
					GameManager.Instance._playerData.myPrizes[entry.Key].locked = false;
					GameManager.Instance._playerData.myPrizes[entry.Key].amount += amount;
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + amount + " " + prizeName);
		}
		else
		{
			catIndex = 6;
			foreach (KeyValuePair<string, BackgroundData> entry in GameManager.Instance._gameData.backgrounds)
			{
				bundleTotalWeight += entry.Value.randomWeight;
			}
			prizeRoll = UnityEngine.Random.Range(0, bundleTotalWeight);

			foreach (KeyValuePair<string, BackgroundData> entry in GameManager.Instance._gameData.backgrounds)
			{
				if (prizeRoll < entry.Value.randomWeight)
				{
					prizeName = entry.Key;
					GameManager.Instance._playerData.myBackgrounds[entry.Key].locked = false;
					break;
				}
				prizeRoll -= entry.Value.randomWeight;
			}
			Debug.Log("PRIZE is: " + prizeName);
		}

		// Saves the unlock or added amount before the prize panel shows it.
		MainManager.Instance.Save();
		ticketManager.SetPrizeImage(prizeName, catIndex, bundleIndex, isDuplicate);

		string eventName = "GashaPrize";
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters.Add("Prize", prizeName);
		eventParameters.Add("PrizeCategory", catIndex);
		eventParameters.Add("PrizeBundleIndex", bundleIndex);
		eventParameters.Add("GoldSlimes", GameManager.Instance._playerData.myPrizes["GoldSlime"].amount);
		Analytics.CustomEvent(eventName, eventParameters);
	}

	public void LowCreditWarningClose()
	{
		// Dismisses the warning that CheckFunds opens when gold is short.
		lowCreditWarning.SetActive(false);
	}

	/// <summary>
	/// Swaps the ticket box for the prize panel and plays the ticket sound; the warning is hidden
	/// in case it is still open.
	/// </summary>
	public void TicketBoxAnimationDone()
	{
		lowCreditWarning.SetActive(false);
		ticketBox.SetActive(false);
		ticketPanel.SetActive(true);
		SFXManager.Instance.PlayClip("GPrizeTicket");
	}

	/// <summary>
	/// Ends the draw cycle. Clearing oneClick here is what lets CheckFunds accept the next press.
	/// </summary>
	public void TicketAnimationDone()
	{
		StartCoroutine(PlayDelayedApplause());
		particalCanvas.gameObject.SetActive(true);
		deliveringPrize = false;
		oneClick = false;
	}

	/// <summary>
	/// Plays the confetti sound at once, then the applause one second later with a pitch range of
	/// 1.2 to 1.3.
	/// </summary>
	private IEnumerator PlayDelayedApplause()
	{
		SFXManager.Instance.PlayClip("Confetti");
		yield return new WaitForSeconds(1f);
		SFXManager.Instance.PlayClipPitch("Applause", pitchMin: 1.2f, pitchMax: 1.3f);
	}
}
