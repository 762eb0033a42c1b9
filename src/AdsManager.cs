/*
 * Wraps Unity Ads: it loads an ad when it starts, reports whether one is ready, and shows an ad.
 * When an ad is watched to the end, it sets one of two public flags for other code to read. The
 * single instance survives scene loads, and the flags are only ever set to true here.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
	public static class Placement
	{
		public const int Rewarded = 1;
		public const int FreeTicket = 2;
	}

	private static AdsManager _instance;

	/// <summary>
	/// Returns the live instance, or builds a new GameObject with one attached when none exists
	/// yet.
	/// </summary>
	public static AdsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AdsManager");
				_instance = go.AddComponent<AdsManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public bool isUsingGoldMultiplier;
	public bool isUsingFreeTicket;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
		Instance = this;
		LoadANewAd();
	}

	public bool IsAdLoaded()
	{
		return Advertisement.IsReady();
	}

	public void LoadANewAd()
	{
		Advertisement.Load();
	}

	/// <summary>A rewarded ad watched to its end triples the level's gold; a free-ticket ad gives a free draw.</summary>
	public void ShowAdPlacement(int placement)
	{
		// A skipped or failed ad, or any other placement number, leaves both flags as they were.
		Advertisement.Show(finished =>
		{
			if (finished && placement == Placement.Rewarded)
				isUsingGoldMultiplier = true;
			else if (finished && placement == Placement.FreeTicket)
				isUsingFreeTicket = true;
		});
	}
}
