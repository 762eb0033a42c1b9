/*
 * Shows a rewarded ad when one is loaded; otherwise requests a new ad.
 */
using UnityEngine;

public class GoldMultiplierButton : MonoBehaviour
{
	public void ShowAds()
	{
		if (AdsManager.Instance.IsAdLoaded())
		{
			AdsManager.Instance.ShowAdPlacement(AdsManager.Placement.Rewarded);
		}
		else
		{
			AdsManager.Instance.LoadANewAd();
		}
	}
}
