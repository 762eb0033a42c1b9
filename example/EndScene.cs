using UnityEngine;

/// <summary>The scene of the level's end screen (OnGUI) and the canvas pause menu.</summary>
public static class EndScene
{
	public static void Build()
	{
		Host.Add<EndScreen>("EndScreen");
		GameObject pause = Host.Obj("PauseCanvas");
		pause.AddComponent<Canvas>();
		pause.AddComponent<PauseManager>();
		Host.Button("Resume", pause, pause.GetComponent<PauseManager>().Pause);
		Host.Button("Quit", pause, pause.GetComponent<PauseManager>().Quit);
	}
}
