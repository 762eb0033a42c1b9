/*
 * Plays two named sound clips through the shared SFXManager instance.
 */
using UnityEngine;

public class Blimp : MonoBehaviour {	

	public void PlayContinentClear() {

		SFXManager.Instance.PlayClip("ContinentCleared");

	}

	public void PlayBlimpSound() {

		SFXManager.Instance.PlayClip("BlimpSound");

	}
}
