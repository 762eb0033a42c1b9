/*
 * Draws an immediate-mode result row on each GUI pass: win or loss, the score, and a button that
 * resets match stats and loads the world map.
 */
using UnityEngine;

public class EndScreen : MonoBehaviour {

	public void OnGUI()
	{
		GUILayout.BeginHorizontal();
			if (GameManager.Instance.HasWon)
			{
				GUILayout.Label("You Won!");
			}
			else
			{
				GUILayout.Label("You Lost!");
			}
			GUILayout.Label("With " + GameManager.Instance.Points + " points");
			if( GUILayout.Button("Return to WorldMap") )
			{
                GameManager.Instance.Reset();
                MainManager.Instance.SwitchScene("WorldMap");
			}
		GUILayout.EndHorizontal();
	}
}
