/*
 * Links a mission entry's animations to the CreateMissionList above it. That list owns the shared
 * claiming flag and switches each entry's tab on or off through Lock and Unlock.
 */
using UnityEngine;

public class ClaimManager : MonoBehaviour {

	public Animator buttonAnimation;
	public Animator tabAnimation;

	public void AnimationFinished() {

		CreateMissionList theList = GetComponentInParent<CreateMissionList>();

		// The flag lets through one claim trigger until ClaimMission clears it.
		if(!theList.claiming) {

			theList.claiming = true;
			buttonAnimation.SetTrigger("claim");


		}

	}

    public void PlaySFXRip()
    {

		CreateMissionList theList = GetComponentInParent<CreateMissionList>();

		theList.LockButtons();
        SFXManager.Instance.PlayClip("MissionClaimRip");
        
    }

	public void Lock() {

		tabAnimation.SetBool("Unblocked", false);

	}

	public void Unlock() {

		tabAnimation.SetBool("Unblocked", true);

	}

}
