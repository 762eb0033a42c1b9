/*
 * Walks the player through the results screen. Start shows the first dialog, and each NextStep
 * call clears the combo, close-saves and gold pointers, then shows the pointer and text for the
 * current count and advances it. At count 5 the panel is hidden, and later calls change nothing
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial3Manager : MonoBehaviour {

	public GameObject combosPointer;
	public GameObject closeSavesPointer;
	public GameObject goldEarnedPointer;
	public GameObject nextPointer;
	public GameObject tutorial3Panel;
	public GameObject textPanel1;
	public GameObject textPanel2;
	public Text dialog1;
	public Text dialog2;

	/// <summary>
	/// Next step to show; it is public and Start resets it to zero.
	/// </summary>
	public int count;

	// Use this for initialization
	void Start () {
		count = 0;
		combosPointer.SetActive (false);
		closeSavesPointer.SetActive (false);
		goldEarnedPointer.SetActive (false);
		nextPointer.SetActive (false);

		dialog1.font = LanguageManager.Instance.GetFont (2);
		dialog2.font = LanguageManager.Instance.GetFont (2);

		dialog1.text = LanguageManager.Instance.GetText ("tutorialDialog23");
	}

	/// <summary>
	/// Will proceed to the next tutorial step.
	/// Uses a count to know what step to change to.
	/// </summary>
	public void NextStep () {
		// nextPointer is not cleared here, so once step 4 shows it, it stays until the panel is
		// hidden.
		combosPointer.SetActive (false);
		closeSavesPointer.SetActive (false);
		goldEarnedPointer.SetActive (false);
		switch (count) {
		case 0:
			dialog1.text = LanguageManager.Instance.GetText ("tutorialDialog24");
			break;
		case 1:
			combosPointer.SetActive (true);
			dialog1.text = LanguageManager.Instance.GetText ("tutorialDialog25");
			break;
		case 2:
			combosPointer.SetActive (false);
			closeSavesPointer.SetActive (true);
			dialog1.text = LanguageManager.Instance.GetText ("tutorialDialog26");
			break;
		case 3:
			closeSavesPointer.SetActive (false);
			goldEarnedPointer.SetActive (true);
			dialog1.text = LanguageManager.Instance.GetText ("tutorialDialog27");
			break;
		case 4:
			goldEarnedPointer.SetActive (false);
			nextPointer.SetActive (true);
			dialog1.text = LanguageManager.Instance.GetText ("tutorialDialog28");
			break;
		case 5:
			tutorial3Panel.SetActive (false);
			break;
		}

		count++;
	}
}
