using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map's prize machine: a draw for gold (or a free ticket), and the ticket that shows the prize.
/// </summary>
public static class PrizePanel
{
	public static void Build(GameObject parent)
	{
		GashaManager gasha = Host.Add<GashaManager>("Gasha", parent);
		gasha.ticketPanel = Host.Obj("TicketPanel", gasha.gameObject);
		gasha.ticketPanel.AddComponent<TicketPanelManager>().gashaManager = gasha;
		gasha.ticketManager = gasha.ticketPanel.AddComponent<TicketManager>();
		gasha.ticketManager.categoryImages = new List<Sprite>();
		foreach (string category in GameManager.Instance._gameData.categories.Keys)
			gasha.ticketManager.categoryImages.Add(new Sprite { name = category });
		gasha.lowCreditWarning = Host.Obj("LowCreditWarning", gasha.gameObject);
		Host.Button("LowCreditClose", gasha.lowCreditWarning, gasha.LowCreditWarningClose);
		Host.Button("Draw", gasha.gameObject, () => gasha.GetPrize(false));
		gasha.gameObject.SetActive(false);
	}
}
