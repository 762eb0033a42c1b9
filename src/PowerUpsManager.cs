/*
 * Spends the four power-ups (Nuke, Freeze, Drone, Shield) and keeps their on-screen counts in step
 * with the player data. UsePowerUp checks and lowers a power-up's amount, refreshes every label
 * through ShowAmounts, then kills, freezes or sets a GameManager mode flag and shows its
 * animation. UnfreezeSlimes, DroneAnimationDone and ShieldAnimationDone later hide that animation
 * and clear the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpsManager : MonoBehaviour
{
	private static PowerUpsManager _instance;

	public static PowerUpsManager Instance
	{
		get
		{
			// When Instance is read before any scene copy has woken, a bare GameObject with a
			// fresh component is made; a later Awake replaces it.
			if (_instance == null)
			{
				GameObject go = new GameObject("PowerUpsManager");
				_instance = go.AddComponent<PowerUpsManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public GameObject freezeAnimation;
	public GameObject droneAnimation;
	public GameObject shieldAnimation;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		freezeAnimation.SetActive(false);
		droneAnimation.SetActive(false);
		shieldAnimation.SetActive(false);
		ShowAmounts();
	}

	void ShowAmounts()
	{
		PanelManager panels = PanelManager.Instance;
		// The two arrays pair by index, so freezeAmount (index 1) shows
		// myPowerups["Freeze"].amount; reordering one alone mislabels counts.
		GameObject[] amounts = { panels.nukeAmount, panels.freezeAmount, panels.droneAmount, panels.shieldAmount };
		string[] names = { "Nuke", "Freeze", "Drone", "Shield" };
		for (int i = 0; i < names.Length; i++)
		{
			amounts[i].GetComponent<Text>().text = GameManager.Instance._playerData.myPowerups[names[i]].amount.ToString();
		}
	}

	/// <summary>
	/// The power-up buttons' handler: spends one of that power-up, if any is left, and starts it.
	/// </summary>
	public void UsePowerUp(string name)
	{
		GameManager gm = GameManager.Instance;
		// Checked before the decrement, so an amount of 0 stays 0 and nothing fires.
		if (gm._playerData.myPowerups[name].amount <= 0)
		{
			return;
		}
		gm._playerData.myPowerups[name].amount--;
		ShowAmounts();
		switch (name)
		{
			case "Nuke":
				Detonate();
				break;
			case "Freeze":
				gm.freezing = true;
				// Every pooled slime is frozen, active or not, unlike Detonate, which touches only
				// active ones.
				foreach (GameObject slime in ObjectPools.Instance.dictList["Slime"])
				{
					slime.GetComponent<BaseSlime>().Freeze();
				}
				freezeAnimation.SetActive(true);
				break;
			case "Drone":
				gm.frozen = true;
				gm.droning = true;
				droneAnimation.SetActive(true);
				break;
			case "Shield":
				gm.frozen = true;
				gm.shielding = true;
				shieldAnimation.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// The nuke: every active slime dies as in a blast.
	/// </summary>
	public void Detonate()
	{
		foreach (GameObject slime in ObjectPools.Instance.dictList["Slime"])
		{
			if (slime.activeSelf)
			{
				// This manager's GameObject is passed to Die as the killing object.
				slime.GetComponent<BaseSlime>().Die(gameObject);
			}
		}
	}

	public void UnfreezeSlimes()
	{
		freezeAnimation.SetActive(false);
		GameManager.Instance.freezing = false;
		// Unfreezes every pooled slime, mirroring the loop that froze them.
		foreach (GameObject slime in ObjectPools.Instance.dictList["Slime"])
		{
			slime.GetComponent<BaseSlime>().Unfreeze();
		}
	}

	public void DroneAnimationDone()
	{
		droneAnimation.SetActive(false);
		GameManager.Instance.droning = false;
	}

	public void ShieldAnimationDone()
	{
		shieldAnimation.SetActive(false);
		GameManager.Instance.shielding = false;
	}
}

