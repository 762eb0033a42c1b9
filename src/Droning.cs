using UnityEngine;
using UnityEngine.Analytics;

public class Droning : MonoBehaviour
{
	public void AnimationFinished()
	{ 
		PowerUpsManager.Instance.DroneAnimationDone();
		GameManager.Instance.frozen = false;
		GameObject gift = ObjectPools.Instance.GetPooledObject("Drone");
		// No pooled drone available: the gift is skipped, but unfreezing above already happened.
		if (gift == null) return;
		gift.SetActive(true);
	}
	public void DroneSound()
	{
		SFXManager.Instance.PlayClip("Drone");
	}	
}
