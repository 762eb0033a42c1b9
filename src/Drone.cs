using UnityEngine;

/// <summary>
/// The drone power-up: flies across the screen over the city and blasts the slimes it
/// reaches, until it leaves the screen.
/// </summary>
public class Drone : MonoBehaviour
{
	public float speed;
	public float blastRadius;
	// the height it flies at, as a share of the screen's height
	public float height;

	void OnEnable()
	{
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * height, 0));
	}

	void Update()
	{
		transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
		foreach (GameObject slime in ObjectPools.Instance.dictList["Slime"])
		{
			if (slime.activeSelf && Vector3.Distance(slime.transform.position, transform.position) <= blastRadius)
			{
				slime.GetComponent<BaseSlime>().Die(gameObject);
			}
		}
		if (Camera.main.WorldToScreenPoint(transform.position).x > Screen.width)
		{
			gameObject.SetActive(false);
		}
	}
}
