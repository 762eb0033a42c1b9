using UnityEngine;

public class FreeTicketButton : MonoBehaviour
{
    public WorldMapManager worldMapManager;
	
	public void ShowAds()
    {
        if(AdsManager.Instance.IsAdLoaded())
        {
			AdsManager.Instance.ShowAdPlacement(2);
        } else
        {
			AdsManager.Instance.LoadANewAd();
            worldMapManager.OpenNoAdsPanel();
        }
    }
}
