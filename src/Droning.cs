using UnityEngine;
using UnityEngine.Analytics;

public class Droning : MonoBehaviour
{
	public void AnimationFinished()
	{ 
		PowerUpsManager.Instance.DroneAnimationDone();
		GameManager.Instance.frozen = false;
		GameObject drone = ObjectPools.Instance.GetPooledObject("Drone");
		// No pooled drone available: none flies, but the unfreezing above already happened.
		if (drone == null) return;
		drone.SetActive(true);
	}
	public void DroneSound()
	{
		SFXManager.Instance.PlayClip("Drone");
	}	
}
