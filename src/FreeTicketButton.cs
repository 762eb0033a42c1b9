/*
 * Plays the free-ticket ad if one is loaded; otherwise it requests a new ad and opens the no-ads
 * panel.
 */
using UnityEngine;

public class FreeTicketButton : MonoBehaviour
{
    public WorldMapManager worldMapManager;
	
	public void ShowAds()
    {
        if(AdsManager.Instance.IsAdLoaded())
        {
			AdsManager.Instance.ShowAdPlacement(AdsManager.Placement.FreeTicket);
        } else
        {
			AdsManager.Instance.LoadANewAd();
            worldMapManager.OpenNoAdsPanel();
        }
    }
}
