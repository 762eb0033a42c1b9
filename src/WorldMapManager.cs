/*
 * Runs the world map screen. On Start it shows the tutorial panel when the player data asks for it
 * and hands out daily missions. Its other methods open and close the map's panels, for UI buttons
 * to call.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapManager : MonoBehaviour
{
	public GameObject thankYouPanel;
	public GameObject noAdsPanel;
	public GameObject lockedContinentPanel;
	public Text lockedContinentText;
	public GameObject deleteConfirmation;
	public GameObject loadConfirmationPanel;
	public GameObject tutorialPanel;
	public CreateMissionList missionList;

	void Start()
	{
		tutorialPanel.SetActive(GameManager.Instance._playerData.showTutorial);
		// The new-mission check runs first and its result goes straight to AssignMissions, each
		// time the map loads.
		DailyMissionManager.Instance.AssignMissions(DailyMissionManager.Instance.CheckForNewMissions());
	}

	public void CloseThankYouPanel()
	{
		thankYouPanel.SetActive(false);
	}

	public void OpenNoAdsPanel()
	{
		noAdsPanel.SetActive(true);
	}

	public void OpenLockedContinentPanel(string text)
	{
		// The text is set before the panel appears, so it never shows stale wording.
		lockedContinentText.text = text;
		lockedContinentPanel.SetActive(true);
	}

	public void OpenDeleteConfirmation()
	{
		deleteConfirmation.SetActive(true);
	}

	public void CloseDeleteConfirmation()
	{
		deleteConfirmation.SetActive(false);
	}

	public void OpenLoadConfirmationPanel()
	{
		loadConfirmationPanel.SetActive(true);
	}

	public void CloseLoadConfirmationPanel()
	{
		loadConfirmationPanel.SetActive(false);
	}
}
