using UnityEngine;
using UnityEngine.UI;

public class SampleMission : MonoBehaviour
{
	public Button button;
	public string missionId;
	public Animator animator;
	public Text missionName;
	public Text missionProgress;
	public Text rewardAmount;

	// Animation event at the end of the claim
	public void ClaimDone()
	{
		GetComponentInParent<CreateMissionList>().ClaimMission(missionId);
	}
}
