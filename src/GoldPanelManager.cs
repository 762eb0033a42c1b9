/*
 * Shows the player's gold, which is the amount of the "GoldSlime" prize, in a text. It fills the
 * text at Start and again whenever UpdateGoldDisplay is called after the amount changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldPanelManager : MonoBehaviour
{
	private static GoldPanelManager _instance;

	public static GoldPanelManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("GoldPanelManager").AddComponent<GoldPanelManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public Text goldText;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UpdateGoldDisplay();
	}

	public void UpdateGoldDisplay()
	{
		// Throws if the player data has no "GoldSlime" prize yet, for example before it has been
		// loaded.
		goldText.text = GameManager.Instance._playerData.myPrizes["GoldSlime"].amount.ToString();
	}
}
