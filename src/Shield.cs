using UnityEngine;

/// <summary>
/// The shield power-up: stands on a standing building for a while, and bites do that
/// building no damage while it stands.
/// </summary>
public class Shield : MonoBehaviour
{
	public float duration;
	private Targetable building;
	private float timeLeft;

	void OnEnable()
	{
		building = AttackManager.Instance.StandingBuilding();
		timeLeft = duration;
		if (building != null)
		{
			transform.position = building.transform.position;
		}
	}

	void Update()
	{
		timeLeft -= Time.deltaTime;
		if (building == null || timeLeft <= 0)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Whether a shield stands on that building.
	/// </summary>
	public static bool Guards(Targetable building)
	{
		foreach (GameObject shield in ObjectPools.Instance.dictList["Shield"])
		{
			if (shield.activeSelf && shield.GetComponent<Shield>().building == building)
			{
				return true;
			}
		}
		return false;
	}
}
