/*
 * Drives the in-level second tutorial as numbered steps 0 to 13, each swapping the speaker
 * portrait, dialog text, pointers and game state. NextStep acts only when its argument matches the
 * internal count, so callers name the step they expect, and stray or repeated calls are ignored.
 * Some steps freeze the slimes and point at them, and later steps unfreeze them and make the
 * active silos fire through FireAt. Public flags record which player action the current step waits
 * for. The last step hides the panel and ends the game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tutorial2Manager : MonoBehaviour {

	/// <summary>
	/// Backing field for Instance; Start overwrites it with this scene component.
	/// </summary>
	public static Tutorial2Manager _instance;

	public GameObject tutorial2Panel;
	public Text dialog;
	public GameObject pointer;
	public GameObject pointer2;
	public GameObject pointer3;

	public GameObject textPanel;
	public GameObject aimeImage;
	public GameObject aimeName;
	public GameObject mrMissileImage;
	public GameObject mrMissileName;
	public GameObject captainPilotImage;
	public GameObject captainPilotName;

	/// <summary>
	/// Set at step 8 and cleared at step 9; marks that the next step waits on a volley.
	/// </summary>
	public bool fireVolley;
	public bool fireShot;
	/// <summary>
	/// Starts true, is cleared at step 0 and is set again at step 1.
	/// </summary>
	public bool blockTouch;
	/// <summary>
	/// Set only at the final step.
	/// </summary>
	public bool showResults;

	/// <summary>
	/// Number of the step NextStep will accept next; Start sets it to zero.
	/// </summary>
	private int count;

	/// <summary>
	/// Property for Instance (Singleton).
	/// </summary>
	/// <value>The tutorial2 manager.</value>
	public static Tutorial2Manager Instance
	{
		get 
		{
			// If Instance is read before any Start has run, a new GameObject with a fresh
			// component is made, and that component has none of the inspector references the steps
			// use.
			if (_instance == null) 
			{
				GameObject go = new GameObject("Tutorial2Manager");
				_instance = go.AddComponent<Tutorial2Manager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	// Use this for initialization
	void Start () {
		Instance = this;
		count = 0;

		blockTouch = true;
		fireVolley = false;
		fireShot = false;
		showResults = false;

		dialog.font = LanguageManager.Instance.GetFont (2);
	}

	IEnumerable WaitABit () {
		yield return new WaitForSeconds (1.5f);

		Time.timeScale = 0;
	}

	/// <summary>
	/// Will proceed to the next tutorial step.
	/// Uses a count to know what step to change to.
	/// </summary>
	public void NextStep (int step) {
		// Guard: a call whose step differs from count does nothing. For example, with count 3,
		// NextStep(2) or NextStep(5) is dropped, so the sequence can only move forward one step at
		// a time.
		if (step == count) {
			switch (step) {
			case 0: // WELCOME  (AIME HUMAN)
				tutorial2Panel.SetActive (true);
				textPanel.SetActive (true);
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);

				blockTouch = false;

				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog11");
				Debug.Log ("Case 0");
				break;
			case 1: // (MR. MISSILE SLIME)
				mrMissileImage.SetActive (true);
				mrMissileName.SetActive (true);
				aimeImage.SetActive (false);
				aimeName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);

				blockTouch = true;

				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog12");
				Debug.Log ("Case 1");
				break;
			case 2: // (AIME - HUMAN)
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);
				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog13");

				// Tell third step that it can proceed when a shot button
				// is pressed
				fireShot = true;
				Debug.Log ("Case 2");
				break;
			case 3: // (AIME - HUMAN)
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);
				// Freezes the game and each slime found, then puts the pointer 55 pixels below
				// that slime's screen position. With several slimes, the pointer ends at the last
				// one enumerated.
				GameManager.Instance.Freeze ();
				// freeze all slimes
				foreach (BaseSlime slime in FindObjectsOfType(typeof(BaseSlime)))
				{
					slime.Freeze();
					pointer.transform.position = Camera.main.WorldToScreenPoint(slime.transform.position);
					pointer.transform.position = new Vector3(pointer.transform.position.x, pointer.transform.position.y - 55, pointer.transform.position.z);
				}
				pointer.SetActive (true);

				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog14");
				Debug.Log ("Case 3");
				break;
			case 4: // (AIME - HUMAN)
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);
				// Starts at zero, so if no slime exists the silos fire at the world origin.
				Vector3 pos = Vector3.zero;
				GameManager.Instance.Unfreeze ();
				// unfreeze all slimes
				foreach (BaseSlime slime in FindObjectsOfType(typeof(BaseSlime)))
				{
					slime.Unfreeze();
					pos = slime.transform.position;
					// Aims 4 units below the last slime found.
					pos = new Vector3 (pos.x, pos.y - 4, pos.z);
				}
				FireAt (pos);
				fireShot = false; // cancel this so that if they shoot again, nothing
				// should happen
				pointer.SetActive (false);
				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog15");
				Debug.Log ("Case 4");
				break;
			case 5: // (AIME - HUMAN)
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);

				// Places the second pointer 15 pixels below the gold slime's screen position. With
				// no gold slime, the pointer keeps its old position.
				foreach (GoldSlime slime in FindObjectsOfType(typeof(GoldSlime)))
				{
					pointer2.transform.position = Camera.main.WorldToScreenPoint(slime.transform.position);
					pointer2.transform.position = new Vector3(pointer2.transform.position.x, pointer2.transform.position.y - 15, pointer2.transform.position.z);
				}
				pointer2.SetActive (true);

				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog16");
				Debug.Log ("Case 5");
				break;
			case 6: // (AIME - HUMAN)
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);
				Vector3 pos2 = Vector3.zero;
				foreach (GoldSlime slime in FindObjectsOfType(typeof(GoldSlime)))
				{
					pos2 = slime.transform.position;
					// Aims half a unit left of and 2 units below the last gold slime; the target
					// stays at zero if there is none.
					pos2 = new Vector3 (pos2.x - 0.5f, pos2.y - 2f, pos2.z);
				}
				FireAt (pos2);

				pointer2.SetActive (false);
				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog17");
				Debug.Log ("Case 6");
				break;
			case 7: // (MR. MISSILE - SLIME)
				mrMissileImage.SetActive (true);
				mrMissileName.SetActive (true);
				aimeImage.SetActive (false);
				aimeName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);
				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog18");
				Debug.Log ("Case 7");
				break;
			case 8: // (CAPTAIN PILOT - HUMAN)
				captainPilotImage.SetActive (true);
				captainPilotName.SetActive (true);
				aimeImage.SetActive (false);
				aimeName.SetActive (false);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog19");
				fireVolley = true; // tells step 9 to proceed correctly
				Debug.Log ("Case 8");
				break;
			case 9: // (AIME - HUMAN)
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);
				// Freezes like step 3, but shows the third pointer instead of pointing at a slime.
				GameManager.Instance.Freeze ();
				// freeze all slimes
				foreach (BaseSlime slime in FindObjectsOfType(typeof(BaseSlime)))
				{
					slime.Freeze();
				}

				fireVolley = false; // reset
				pointer3.SetActive (true);

				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog20");
				Debug.Log ("Case 9");
				break;
			case 10: // (AIME - HUMAN)
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);

				// No dialog text is set in this step, so step 9's text stays on screen.
				GameManager.Instance.Unfreeze ();

				PowerUpsManager.Instance.Detonate ();

				pointer3.SetActive (false);
				Debug.Log ("Case 10");
				break;
			case 11: // (MR. MISSILE - SLIME)
				aimeImage.SetActive (false);
				aimeName.SetActive (false);
				mrMissileImage.SetActive (true);
				mrMissileName.SetActive (true);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);
				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog21");
				Debug.Log ("Case 11");
				break;
			case 12: // (AIME - HUMAN)
				aimeImage.SetActive (true);
				aimeName.SetActive (true);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);
				dialog.text = LanguageManager.Instance.GetText ("tutorialDialog22");
				Debug.Log ("Case 12");
				break;
			case 13:
				aimeImage.SetActive (false);
				aimeName.SetActive (false);
				mrMissileImage.SetActive (false);
				mrMissileName.SetActive (false);
				captainPilotImage.SetActive (false);
				captainPilotName.SetActive (false);

				// Set before EndGame(true), so it is already true when the game ends.
				showResults = true;

				tutorial2Panel.SetActive (false);
				GameManager.Instance.EndGame (true);

				Debug.Log ("Case 13");
				break;
			}

			// Runs only when the guard passed, so count advances once per accepted step. After
			// step 13, count is 14 and no case matches any further step.
			count++;
		}
	}

	/// <summary>
	/// Generic proceeds to the next tutorial step without any parameters.
	/// This is intended to be used by main canvas button that must proceed
	/// to the next tutorial step.
	/// </summary>
	public void GenericNextStep () {
		// Forwards only at counts 2, 7, 8, 10, 12 and 13. At any other count the call does
		// nothing, so those steps need an explicit NextStep call.
		if (count == 2) {
			NextStep (2);
		}else if (count == 7) {
			NextStep (7);
		}else if (count == 8) {
			NextStep (8);
		}else if (count == 10) {
			NextStep (10);
		}else if (count == 12) {
			NextStep (12);
		}else if (count == 13) {
			NextStep (13);
		}
	}

	/// <summary>
	/// Tutorial method to fire at the given position.
	/// </summary>
	/// <param name="position">Position.</param>
	public void FireAt (Vector3 position) {
		// Looks up the "silo1biped" pool on every pass. Each silo that is active and can fire
		// shoots at the position, so several may fire at once, and none fire if none are ready.
		for (int i = 0; i < ObjectPools.Instance.dictList["silo1biped"].Count; i++)
		{
			if (ObjectPools.Instance.dictList["silo1biped"][i].activeInHierarchy && ObjectPools.Instance.dictList["silo1biped"][i].GetComponent<Silo>().CanFire)
			{
				ObjectPools.Instance.dictList["silo1biped"][i].GetComponent<Silo>().ShootAt (position);
			}
		}
	}
}
