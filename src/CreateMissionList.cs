/*
 * Builds the mission panel from player and game mission data and handles claims. Enabling the
 * panel hides the notification, rebuilds one entry per active mission and clears the claiming
 * flag. A claim checks the count again, pays the gold, retires the mission, saves, asks for new
 * missions and rebuilds the list. ClaimManager locks every entry's tab through LockButtons, and
 * ClaimMission releases them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreateMissionList : MonoBehaviour
{
	public GameObject sampleMission;
	public GameObject contentPanel;
	public GameObject missionNotification;
	public List<MissionType> missionList;

	/// <summary>
	/// Set by the first ClaimManager whose animation finishes, and cleared by ClaimMission and
	/// OnEnable, so only one claim trigger fires at a time.
	/// </summary>
	public bool claiming;

	void OnEnable()
	{
		HideMissionNotification();
		PopulateList();
		claiming = false;

	}

	public void PopulateList()
	{
		ResetList();

		foreach (KeyValuePair<string, PlayerMissionData> individualMission in GameManager.Instance._playerData.myMissions)
		{

			if (individualMission.Value.active)
			{

				GameObject go = Instantiate(sampleMission);
				SampleMission temp = go.GetComponent<SampleMission>();

				// Completed missions get a clickable button. missionId comes from the missionList
				// entry whose name matches, and keeps the prefab value if none does.
				if (individualMission.Value.count >= GameManager.Instance._gameData.missions[individualMission.Key].count)
				{
					temp.button.interactable = true;

					foreach (MissionType mission in missionList)
					{
						if (mission.name == individualMission.Value.name)
						{
							temp.missionId = mission.name;
						}
						temp.animator.SetBool("JumpSlime", true);
					}

				}
				else
				{
					temp.button.interactable = false;
				}

				temp.missionName.text = LanguageManager.Instance.GetText(GameManager.Instance._gameData.missions[individualMission.Key].description);
				temp.missionName.font = LanguageManager.Instance.GetFont((int)FontType.SELECTED);

				// Progress is capped at the target: a count of 7 against 5 shows "5 / 5", while 3
				// against 5 shows "3 / 5".
				if (individualMission.Value.count > GameManager.Instance._gameData.missions[individualMission.Key].count)
				{
					temp.missionProgress.text = GameManager.Instance._gameData.missions[individualMission.Key].count.ToString() + " / " + GameManager.Instance._gameData.missions[individualMission.Key].count.ToString();
					temp.missionProgress.font = LanguageManager.Instance.GetFont((int)FontType.SELECTED);
				}
				else
				{
					temp.missionProgress.text = individualMission.Value.count + " / " + GameManager.Instance._gameData.missions[individualMission.Key].count.ToString();
					temp.missionProgress.font = LanguageManager.Instance.GetFont((int)FontType.SELECTED);
				}

				temp.rewardAmount.text = GameManager.Instance._gameData.missions[individualMission.Key].goldAmount.ToString();
				temp.rewardAmount.font = LanguageManager.Instance.GetFont((int)FontType.SELECTED);

				// Reparenting can change the local scale, so it is reset to one to keep entries at
				// prefab size.
				go.transform.SetParent(contentPanel.transform);
				go.transform.localScale = Vector3.one;

			}

		}

		ReleaseButtons();

	}

	public void LockButtons() {

		ClaimManager[] managers = GetComponentsInChildren<ClaimManager>();

		foreach(ClaimManager manager in managers) {

			manager.Lock();

		}

	}

	public void ReleaseButtons() {

		ClaimManager[] managers = GetComponentsInChildren<ClaimManager>();

		foreach(ClaimManager manager in managers) {

			manager.Unlock();

		}

	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so old entries stay children for the rest of
	/// the calling method and ReleaseButtons reaches them too.
	/// </summary>
	private void ResetList()
	{
		foreach (Transform child in contentPanel.transform)
		{
			Destroy(child.gameObject);
		}
	}

	public void ClaimMission(string missionName)
	{

		Debug.Log("Claim Mission " + missionName);

		// The count is checked again here, so a claim for an unfinished mission only releases the
		// buttons and clears the flag.
		if (GameManager.Instance._playerData.myMissions[missionName].count >= GameManager.Instance._gameData.missions[missionName].count)
		{
			GameManager.Instance._playerData.myPrizes["GoldSlime"].amount += GameManager.Instance._gameData.missions[missionName].goldAmount;
			GameManager.Instance._playerData.myMissions[missionName].count = 0;
			GameManager.Instance._playerData.myMissions[missionName].active = false;
			GoldPanelManager.Instance.UpdateGoldDisplay();
			MainManager.Instance.Save();
			// The mission is marked inactive and saved before new missions are assigned, so the
			// rebuilt list shows the result.
			DailyMissionManager.Instance.AssignMissions(DailyMissionManager.Instance.CheckForNewMissions());
			PopulateList();

			if (GameManager.Instance._playerData.showNotifications)
			{
				DailyMissionManager.Instance.SetNotification();
			}
		}

		ReleaseButtons();
		claiming = false;
	}

	/// <summary>
	/// OnEnable sets the shown flag through HideMissionNotification, so once the panel has opened,
	/// this shows nothing until the flag is cleared again.
	/// </summary>
	public void MissionNotification()
	{
		if (!GameManager.Instance.MissionNotificatonShowned)
		{
			missionNotification.SetActive(true);
		}
	}

	public void HideMissionNotification()
	{
		GameManager.Instance.MissionNotificatonShowned = true;
		missionNotification.SetActive(false);
	}
}
