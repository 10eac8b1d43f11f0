using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Main menu. It handles button clicks for play, the options, info and privacy panels, mute
/// toggles, links and ad flow.
/// </summary>
public class pMainMenu : MonoBehaviour
{
	public static pMainMenu MENU;

	// OPTIONS
	public pMenu options;

	public UnityEngine.UI.Button bMusic;
	public UnityEngine.UI.Button bSound;

	// INFO
	public pMenu info;

	// GDPR
	public pMenu GDPR;

	// ICON
	public GameObject bGDPR;
	public GameObject bNoAds;

	private bool blockSound = false;

	private void Awake()
	{
		MENU = this;
	}

	// Set mutes
	private void Start()
	{
		pMedia.media().initMutes(bMusic, bSound);
	}

	// PLAY

	// Click event
	public void bPlay()
	{
		// The interstitial is used only when ads are on, this is not the first launch, one has not
		// been shown yet, and it is loaded. Otherwise the game goes straight to play.
		if ((pAds.ADS.removeAds == false) && 
		    (pAds.ADS.launchNum > 1) && 
			(pAds.ADS.isInitShown == false) && 
			(pAds.ADS.interstitial != null) && 
			(pAds.ADS.interstitial.IsLoaded() == true)
		   )
		{
			// Dim in call, and out after
			pDim.DIM.startDim(ads_, true, false);
		}
		else
		{
			// Dim in call, and out after
			pDim.DIM.startDim(bPlay_, true, true);
		}

		// The click sounds whichever path is taken.
		pMedia.media().playClick(gameObject);
	}
	
	// Click event
	private void bPlay_()
	{
		SceneManager.LoadScene("LOCATION");

		pAds.ADS.RequestRewardBasedVideo(); // BETA!
	}

	// Ads
	private void ads_()
	{
		// Change scene
		SceneManager.LoadScene("LOCATION");

		// Show ad
		pAds.ADS.showInterstitial(true);
	}

	// Close ad
	public void closeAd()
	{
		// No dim
		pDim.DIM.unDim(true);
	}
	
	// OPTIONS

	// Click event
	public void showOptions()
	{
		// The panel must be active before its animator can play the show clip.
		options.gameObject.SetActive(true);
		options.playAnim("aOptionsShow");

		pMedia.media().playClick(gameObject);
	}
	
	// Click event
	public void hideOptions()
	{
		// Hiding only plays the clip here and leaves the panel active.
		options.playAnim("aOptionsHide");
		
		pMedia.media().playClick(gameObject);
	}

	// Click event
	public void muteMusic()
	{
		pMedia.media().muteMusic(bMusic);

		pMedia.media().playClick(gameObject);
	}

	// Click event
	public void muteSound()
	{
		pMedia.media().muteSound(bSound);

		pMedia.media().playClick(gameObject);
	}

	// INFO

	// Click event
	public void showInfo()
	{
		info.gameObject.SetActive(true);
		info.playAnim("aInfoShow");
		
		pMedia.media().playClick(gameObject);
	}
	
	// Click event
	public void hideInfo()
	{
		info.playAnim("aInfoHide");
		
		pMedia.media().playClick(gameObject);
	}

	// GDPR

	// Click event
	public void showGDPR()
	{
		GDPR.gameObject.SetActive(true);
		GDPR.playAnim("aGDPRShow");
		
		pMedia.media().playClick(gameObject);
	}

	// Click event
	public void hideGDPR()
	{
		GDPR.playAnim("aGDPRHide");
		
		pMedia.media().playClick(gameObject);
	}

	// Click event
	public void bTw()
	{
		Application.OpenURL("https://twitter.com/ExampleStudioGames");
	}

	// Click event
	public void bFb()
	{
		Application.OpenURL("https://facebook.com/ExampleStudioGames");
	}

	// Click event
	public void bRenvivanCom()
	{
		Application.OpenURL("http://www.studio.example");
	}

	// Click event
	public void bGDPRGoogle()
	{
		Application.OpenURL("https://www.google.com/about/company/user-consent-policy.html");
	}
	
	// Click event
	public void bGDPRRenvivan()
	{
		Application.OpenURL("http://www.studio.example/pp.html");
	}
	
	// Click event
	public void bPlayCenter()
	{
		pGameCenter.GC.showLeadreboards();
	}
	
	// Click event
	public void bRemoveAds()
	{
		pMedia.media().playClick2(gameObject);
	}
	
	// Consumable called back after purchase 
	public void removeAdsPurchased()
	{
		// The flag is saved on every callback, even while the sound is blocked.
		pSaver.saver().saveInt("removeAds", 1);

		// Repeated callbacks within 0.5 s play the achievement sound only once.
		if (blockSound == false)
		{
			blockSound = true;
			Invoke("resetBlockSound", 0.5f);
			pMedia.media().playSound(gameObject, "mAchieve01");
		}
	}

	// Reset block right sound
	private void resetBlockSound()
	{
		blockSound = false;
	}

	// Click 2
	public void click2()
	{
		pMedia.media().playClick2(gameObject);
	}
}
