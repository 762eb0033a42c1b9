using UnityEngine;

public class SiloMissile : MonoBehaviour
{
	public float speed;
	public float blastRadius;
	private Vector3 target;

	public void Init(Vector3 point)
	{
		target = new Vector3(point.x, point.y, 0);
	}

	/// <summary>
	/// Flies to its point and blasts there: the slimes near it die, a gold slime near it is
	/// collected, and the kills count as a combo of at most 4.
	/// </summary>
	void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position != target)
		{
			return;
		}
		int killed = 0;
		foreach (GameObject slime in ObjectPools.Instance.dictList["Slime"])
		{
			if (slime.activeSelf && Vector3.Distance(slime.transform.position, target) <= blastRadius)
			{
				slime.GetComponent<BaseSlime>().Die(gameObject);
				killed++;
			}
		}
		foreach (GameObject gold in ObjectPools.Instance.dictList["GoldSlime"])
		{
			if (gold.activeSelf && Vector3.Distance(gold.transform.position, target) <= blastRadius)
			{
				gold.SetActive(false);
				GameManager.Instance.goldCollected++;
				GameManager.Instance._playerData.myPrizes["GoldSlime"].amount++;
				GoldPanelManager.Instance.UpdateGoldDisplay();
			}
		}
		GameManager.Instance.IncCombo(Mathf.Min(killed, 4));
		gameObject.SetActive(false);
	}
}
