using UnityEngine;

/// <summary>
/// Ticket panel manager.
/// This class provides ticket panel animation delegates.
/// </summary>
public class TicketPanelManager : MonoBehaviour {

	public GashaManager gashaManager;

	// Called by ticket.animation
	public void AnimationDone()
	{
		gashaManager.TicketAnimationDone();
	}
}
