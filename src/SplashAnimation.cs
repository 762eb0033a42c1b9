/*
 * Switches MainManager to the MainMenu scene when AnimationFinished is called.
 */
using UnityEngine;

public class SplashAnimation : MonoBehaviour {

	public void AnimationFinished(){
		MainManager.Instance.SwitchScene ("MainMenu");
	}
}
