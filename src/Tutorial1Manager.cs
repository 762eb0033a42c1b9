/*
 * Runs the first tutorial as a straight script. The newspaper panels hand off one to the next and
 * end at the flying panel, while a dialog sequence shows one speaker per NextStep call. The count
 * field drives the dialog. Start resets it to zero and shows step 0 at once, so the first outside
 * NextStep call shows step 1. The final step resets the game, sets the level to Tutorial2 and
 * reloads the Level1 scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial1Manager : MonoBehaviour {

	public GameObject newspaper1;
	public GameObject newspaper2;
	public GameObject newspaper3;
	public GameObject flyingPanel;
	public GameObject textPanel;
	public GameObject aimeImage;
	public GameObject mrMissileImage;
	public GameObject captainPilotImage;
	public GameObject number2Image;
	public GameObject aimeName;
	public GameObject mrMissileName;
	public GameObject captainPilotName;
	public GameObject number2Name;
	public Text dialog;

	/// <summary>
	/// Index of the next dialog step to show. It is public, so it can also be changed from outside
	/// this class.
	/// </summary>
	public int count;

	// Use this for initialization
	void Start () {
		count = 0;

		dialog.font = LanguageManager.Instance.GetFont (2);
		// Shows step 0 and advances count to 1.
		NextStep ();

		SFXManager.Instance.PlayClip ("ResultsSpin");
	}

	/// <summary>
	/// Hides the first newspaper, shows the second and plays the same spin sound. The three
	/// Finished methods chain newspaper1 to newspaper2 to newspaper3, then to the flying panel.
	/// </summary>
	public void Newspaper1Finished () {
		newspaper1.SetActive (false);
		newspaper2.SetActive (true);

		SFXManager.Instance.PlayClip ("ResultsSpin");
	}

	public void Newspaper2Finished () {
		newspaper2.SetActive (false);
		newspaper3.SetActive (true);

		SFXManager.Instance.PlayClip ("ResultsSpin");
	}

	/// <summary>
	/// The last newspaper hands over to the flying panel and switches the music instead of playing
	/// a sound.
	/// </summary>
	public void Newspaper3Finished () {
		newspaper3.SetActive (false);
		flyingPanel.SetActive (true);

		MusicManager.Instance.PlayMusicClip ("HeroTheme");
	}

	/// <summary>
	/// Will proceed to the next tutorial step.
	/// Uses a count to know what step to change to.
	/// </summary>
	public void NextStep () {
		// Clears every portrait and name so only one speaker shows per step. The text panel is not
		// touched here, so it stays on from step 0 until step 10 turns it off.
		DisableAll ();

		switch (count) {
		case 0: // Aime
			textPanel.SetActive (true);
			aimeImage.SetActive (true);
			aimeName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog1");
			break;
		case 1: // Captain
			captainPilotImage.SetActive (true);
			captainPilotName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog2");
			break;
		case 2: // Aime
			aimeImage.SetActive (true);
			aimeName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog3");
			break;
		case 3: // Aime
			aimeImage.SetActive (true);
			aimeName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog4");
			break;
		case 4: // Mr. M
			mrMissileImage.SetActive (true);
			mrMissileName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog5");
			break;
		case 5: // Aime
			aimeImage.SetActive (true);
			aimeName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog6");
			break;
		case 6: // Mr. M
			mrMissileImage.SetActive (true);
			mrMissileName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog7");
			break;
		case 7: // Aime
			aimeImage.SetActive (true);
			aimeName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog8");
			break;
		case 8: // Number 2
			number2Image.SetActive (true);
			number2Name.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog9");
			break;
		case 9: // Captain
			captainPilotImage.SetActive (true);
			captainPilotName.SetActive (true);
			dialog.text = LanguageManager.Instance.GetText ("tutorialDialog10");
			break;
		// After this case count becomes 11, and later calls only clear the portraits, since no
		// case matches.
		case 10: // Start Level 1 again with tips for buttons...
			textPanel.SetActive (false);

			GameManager.Instance.Reset ();
			GameManager.Instance.SetLevel ("Tutorial2");
			MainManager.Instance.ReloadScene ("Level1");
			break;
		}

		// Incremented after the switch, so count always names the step the next call will show.
		count++;
	}

	/// <summary>
	/// Disables all the character pictures and names objects.
	/// </summary>
	public void DisableAll () {
		aimeImage.SetActive (false);
		mrMissileImage.SetActive (false);
		captainPilotImage.SetActive (false);
		number2Image.SetActive (false);
		aimeName.SetActive (false);
		mrMissileName.SetActive (false);
		captainPilotName.SetActive (false);
		number2Name.SetActive (false);
	}
}
