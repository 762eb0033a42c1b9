/*
 * Shows a cloud-save status line in the options panel, using Google Play Games. At Start, and
 * whenever UpdateText is called, it either shows a signed-out text or opens the "savefile" slot
 * and reports whether its data is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class OptionPanelManager : MonoBehaviour
{
	private static OptionPanelManager _instance;

	public static OptionPanelManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("OptionPanelManager").AddComponent<OptionPanelManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public Text cloudText;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UpdateText();
	}

	/// <summary>
	/// Shows whether the player is signed in and whether the cloud slot holds a save.
	/// </summary>
	public void UpdateText()
	{
		if (!Social.localUser.authenticated)
		{
			cloudText.text = LanguageManager.Instance.GetText("CloudSignedOut");
			return;
		}
		ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
		// The open is asynchronous, so the text changes only when the callback runs, and a failed
		// open leaves the previous text. Conflicts between copies are settled by keeping the one
		// with the longest playtime.
		client.OpenWithAutomaticConflictResolution("savefile", DataSource.ReadCacheOrNetwork, SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus status, ISavedGameMetadata game) =>
		{
			if (status == SavedGameRequestStatus.Success)
			{
				client.ReadBinaryData(game, (SavedGameRequestStatus readStatus, byte[] data) =>
				{
					// Data with at least one byte counts as a save, and zero bytes as none.
					cloudText.text = LanguageManager.Instance.GetText(data.Length > 0 ? "CloudSaved" : "CloudNoSave");
				});
			}
		});
	}
}
