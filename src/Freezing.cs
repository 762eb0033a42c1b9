/*
 * Animation callbacks: the end of the freeze clip unfreezes slimes and clears freezing, and
 * another plays its sound.
 */
using UnityEngine;

public class Freezing : MonoBehaviour
{

	public void AnimationFinished()
	{ 
		PowerUpsManager.Instance.UnfreezeSlimes();
		GameManager.Instance.freezing = false;
	}
	public void FreezeSound()
	{
		SFXManager.Instance.PlayClip("Freeze");
	}	
}
