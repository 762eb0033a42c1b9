/// <summary>The main menu: the language buttons that start the game.</summary>
public static class MainMenuScene
{
	public static void Build()
	{
		SelectLanguage menu = Host.Add<SelectLanguage>("MainMenu");
		Host.Button("English", menu.gameObject, () => menu.SetLanguage("English"));
		Host.Button("Spanish", menu.gameObject, () => menu.SetLanguage("Spanish"));
	}
}
