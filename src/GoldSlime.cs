using UnityEngine;

public class GoldSlime : MonoBehaviour
{
	public float speed;
	private GameObject killer;
	private Vector3 direction;

	public void Init(GameObject killer)
	{
		this.killer = killer;
	}

	/// <summary>
	/// Runs away from its killer (upward when on the same spot) until it leaves the screen.
	/// </summary>
	void Update()
	{
		if (killer != null)
		{
			Vector3 away = transform.position - killer.transform.position;
			direction = away == Vector3.zero ? Vector3.up : away.normalized;
			killer = null;
		}
		transform.position += direction * speed * Time.deltaTime;
		Vector3 screen = Camera.main.WorldToScreenPoint(transform.position);
		if (screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height)
		{
			gameObject.SetActive(false);
		}
	}
}
