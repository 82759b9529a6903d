/*
 * Shows ads through the Unity Ads and Monetization APIs when GameManager allows them. Each show
 * call starts a coroutine that polls until its placement is ready and then shows it; a finished
 * rewarded ad calls GameManager.PlayAfterReward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;


public class UnityAds : MonoBehaviour
{
	public const string gameId = "YOUR_GAME_ID";
	private string interstitialPlacement = "video";
	private string bannerPlacement = "banner";
	private string rewardedPlacementId = "rewardedVideo";
	private string personalizedPlacementId = "Personalized";
	public int interstitialFrequency;
	public bool showedRewardedVideo;
	public bool testMode = false;

	private void Start()
	{
        if (!GameManager.Instance.adsEnabled) return;

        Monetization.Initialize(gameId, testMode);
		Advertisement.Initialize(gameId, testMode);
	}

	public void ShowInterstitial()
	{

        // Interstitials need ads on, no rewarded ad shown yet, a play count divisible by
        // interstitialFrequency and a level above 2; with frequency 3 they show on plays 3, 6 and
        // 9, and a frequency of 0 throws on the modulo.
        if (!GameManager.Instance.adsEnabled || showedRewardedVideo || !(GameData.Instance.GetPlayCount() % interstitialFrequency == 0) || GameData.Instance.level <= 2) return;
        StartCoroutine(ShowAdWhenReady());
	}

	public void ShowBanner()
	{
        if (!GameManager.Instance.adsEnabled || Advertisement.isShowing) return;
            Debug.Log("Show Banner");
            StartCoroutine(ShowBannerWhenReady());
	}

	IEnumerator ShowAdWhenReady()
	{
		// Polls every 0.25 s with no time limit.
		while (!Monetization.IsReady(interstitialPlacement))
		{
			yield return new WaitForSeconds(0.25f);
		}

		ShowAdPlacementContent ad = Monetization.GetPlacementContent(interstitialPlacement) as ShowAdPlacementContent;

		if (ad != null)
		{
			ad.Show();
		}
	}

	IEnumerator ShowBannerWhenReady()
	{
		while (!Advertisement.IsReady(bannerPlacement))
		{
			yield return new WaitForSeconds(0.25f);
		}
		Advertisement.Banner.Show(bannerPlacement);
	}


	public void ShowRewardedAd()
	{
		StartCoroutine(WaitForRewardedAd());
	}

	IEnumerator WaitForRewardedAd()
	{
		while (!Monetization.IsReady(rewardedPlacementId))
		{
			// Checks every frame until the rewarded placement is ready.
			yield return null;
		}

		ShowAdPlacementContent ad = Monetization.GetPlacementContent(rewardedPlacementId) as ShowAdPlacementContent;


		if (ad != null)
		{
            // Once set, this flag stops later interstitials from passing ShowInterstitial's check.
            showedRewardedVideo = true;
			ad.Show(RewardedAdFinished);
		}
	}

	void RewardedAdFinished(UnityEngine.Monetization.ShowResult result)
	{
		// Skipped or failed ads grant nothing.
		if (result == UnityEngine.Monetization.ShowResult.Finished)
		{
			Debug.Log("Reward Player");
			GameManager.Instance.PlayAfterReward();
		}
	}

	public bool RewardedVideoReady()
	{
		return Monetization.IsReady(rewardedPlacementId);
	}
}
