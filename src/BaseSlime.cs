using UnityEngine;

public class BaseSlime : MonoBehaviour
{
	public float speed;
	public float damage;
	public Targetable building { get; set; }
	private bool frozen;
	private float biteTimer;

	void OnEnable()
	{
		frozen = false;
		biteTimer = 0;
	}

	public void Freeze()
	{
		frozen = true;
	}

	public void Unfreeze()
	{
		frozen = false;
	}

	/// <summary>
	/// Killed by a blast or the nuke: points, an explosion at its place and a close save when it
	/// was within two units of its building.
	/// </summary>
	public void Die(GameObject killer)
	{
		GameManager.Instance.AddPoints(5);
		GameObject explosion = ObjectPools.Instance.GetPooledObject("SlimeExplosion");
		if (explosion != null)
		{
			explosion.transform.position = transform.position;
			explosion.GetComponent<SlimeExplosion>().Init(killer);
			explosion.SetActive(true);
		}
		GameManager.Instance.IncCloseCall(building != null && Vector3.Distance(transform.position, building.transform.position) < 2);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Walks to its building, or another standing one once it has fallen, and there bites it once
	/// a second, unless a shield guards it.
	/// </summary>
	void Update()
	{
		if (frozen || GameManager.Instance.frozen)
		{
			return;
		}
		if (building == null || building.destroyed)
		{
			building = AttackManager.Instance.StandingBuilding();
			if (building == null)
			{
				return;
			}
		}
		if (transform.position != building.transform.position)
		{
			transform.position = Vector3.MoveTowards(transform.position, building.transform.position, speed * Time.deltaTime);
			return;
		}
		biteTimer += Time.deltaTime;
		if (biteTimer >= 1)
		{
			biteTimer -= 1;
			if (!Shield.Guards(building))
			{
				building.TakeDamage(damage);
			}
		}
	}
}
