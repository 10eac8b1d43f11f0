using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial and rewarded video ads. Add to the main gameobject.
/// </summary>
public class pAds : MonoBehaviour
{
	public static pAds ADS = null;

	public InterstitialAd interstitial;

	public int launchNum = 0;
	public bool isInitShown = false;

	private string idInterstitial = "interstitial";
	private string idRewarded = "rewarded";

	// Saved by pMainMenu.removeAdsPurchased
	public bool removeAds
	{
		get { return pSaver.saver().loadInt("removeAds") == 1; }
	}

	private void Awake()
	{
		if (ADS)
		{
			return;
		}
		ADS = this;
	}

	private void Start()
	{
		// Counted once a run
		launchNum = pSaver.saver().loadInt("launchNum") + 1;
		pSaver.saver().saveInt("launchNum", launchNum);

		if (removeAds == false)
		{
			RequestInterstitial();
		}
	}

	private void RequestInterstitial()
	{
		interstitial = new InterstitialAd(idInterstitial);
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void RequestRewardBasedVideo()
	{
		RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), idRewarded);
	}

	public void showInterstitial(bool isInit)
	{
		if (isInit)
		{
			isInitShown = true;
		}
		interstitial.Show();
	}

	private void HandleOnAdClosed(object sender, EventArgs args)
	{
		pMainMenu.MENU.closeAd();
	}

	public bool hasRewarded()
	{
		return RewardBasedVideoAd.Instance.IsLoaded();
	}
}
