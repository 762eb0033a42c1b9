/*
 * Shows the current streak and combo in two UI texts, and other code pushes the numbers in through
 * the two Show methods. The instance registered in Awake is the one the static property hands out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboStreak : MonoBehaviour
{
	private static ComboStreak _instance;

	public static ComboStreak Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("ComboStreak");
				_instance = go.AddComponent<ComboStreak>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public Text streakText;
	public Text comboText;

	void Awake()
	{
		Instance = this;
	}

	public void ShowStreak(int streak)
	{
		streakText.text = streak.ToString();
	}

	public void ShowCombo(int combo)
	{
		// A combo of 3 shows as "x3".
		comboText.text = "x" + combo;
	}
}
