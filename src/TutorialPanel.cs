using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour {

	public GameObject tutorialPanel;
	public GameObject mapPointer;
	public GameObject infinitePointer;
	public GameObject storePointer;
	public GameObject adPointer;
	public GameObject prizePointer;
	public GameObject missionPointer;

	public Text dialog;

	// Change this variable if you want to add a new step (i.e start with 0 and add one more step to get to last 1)
	private int step;
	private int lastStep = 7;

	void Start () {
		mapPointer.SetActive (false);
		infinitePointer.SetActive (false);
		storePointer.SetActive (false);
		adPointer.SetActive (false);
		prizePointer.SetActive (false);
		missionPointer.SetActive (false);
		dialog.font = LanguageManager.Instance.GetFont (2);
		updateTutorial ();
	}

	void TurnOffAll() {
		mapPointer.SetActive (false);
		infinitePointer.SetActive (false);
		storePointer.SetActive (false);
		adPointer.SetActive (false);
		prizePointer.SetActive (false);
		missionPointer.SetActive (false);
	}

	/// <summary>
	/// Proceeds to the next step.
	/// </summary>
	public void NextStep () {
		if (step == lastStep) {
			this.gameObject.SetActive (false);
		}
		step++;
		updateTutorial ();
	}

	/// <summary>
	/// Proceeds to the previous step.
	/// </summary>
	public void PreviousStep () {
		if (step == 0) {
			return;
		}
		step--;
		TurnOffAll ();
		updateTutorial ();
	}

	public void updateTutorial () {
		switch (step) {
		case 0:
			dialog.text = LanguageManager.Instance.GetText("tutorialDialog29");
			break;
		case 1: // Map Button
			mapPointer.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText("tutorialDialog30");
			break;
		case 2: // Infinite button
			mapPointer.SetActive (false);
			infinitePointer.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText("tutorialDialog31");
			break;
		case 3: // Store Button
			infinitePointer.SetActive (false);
			storePointer.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText("tutorialDialog32");
			break;
		case 4: // Ad Button
			storePointer.SetActive (false);
			adPointer.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText("tutorialDialog33");
			break;
		case 5: // Prize Button
			adPointer.SetActive (false);
			prizePointer.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText("tutorialDialog34");
			break;
		case 6: 
			prizePointer.SetActive (false);
			missionPointer.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText("tutorialDialog35");
			break;
		case 7:
			missionPointer.SetActive (false);
			dialog.text = LanguageManager.Instance.GetText("tutorialDialog36");

			// Prepare the game for the next steps and locations
			GameManager.Instance._playerData.showTutorial = false;
			MainManager.Instance.Save ();
			break;
		case 8:
			dialog.text = string.Empty;
			break;
		}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			NextStep ();
		}
	}
}
