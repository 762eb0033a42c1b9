/*
 * Starts infinite mode by setting the level, then switching to the Level1 scene.
 */
using UnityEngine;

public class WorldMapHUD : MonoBehaviour {

	public void PlayInfinite()
	{
		GameManager.Instance.SetLevel("Infinite");
		MainManager.Instance.SwitchScene("Level1");
	}
}
