/*
 * Wraps the mobile ads API behind static calls: one Request method and one Show method each for
 * interstitial and rewarded video. Each request flag blocks repeat loads until the matching Show
 * call clears it, so the usual order is Request, then later Show, then Request again. A completed
 * rewarded video adds 3 to the saved "Cash" value and sets isRewardComplete for other code to
 * poll.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class CustomAds : MonoBehaviour {
	private static bool isIntersitialRequest;
	private static bool isRewardedRequest = false;
	public static bool isRewardComplete;

	private static RewardBasedVideoAd rewardBasedVideo;
	private static InterstitialAd interstitial;

    public static void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		// Type and Amount are read but not used; the payout is always a fixed 3.
		string type = args.Type;
		double amount = args.Amount;
		int aCash = PlayerPrefs.GetInt("Cash", 0);
		aCash += 3;
		PlayerPrefs.SetInt("Cash",aCash);
		isRewardComplete = true;
    }
	public static void RequestRewardedVideo() {
		if (isRewardedRequest) return;
		isRewardedRequest = true;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Removing the handler before adding it keeps the shared rewarded-video instance from
        // calling it twice after repeated requests.
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, Constants.rewardUnitId);
	}
	public static bool isRewardLoaded() {
		// Reports loaded only while a request is pending, so it turns false right after
		// showRewardedVideo even if an ad remains.
		return isRewardedRequest && rewardBasedVideo.IsLoaded();
	}
	public static void showRewardedVideo() {
		isRewardedRequest = false;
		
		if (rewardBasedVideo.IsLoaded()) {
            rewardBasedVideo.Show();
        }
	}
	public static void RequestInterstitial() {
		if (isIntersitialRequest) return;
		isIntersitialRequest = true;
		
		interstitial = new InterstitialAd(Constants.adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		
		interstitial.LoadAd(request);
	}
	
	public static void ShowInterstitial() {
		isIntersitialRequest = false;
		
		if (interstitial.IsLoaded()) {
            interstitial.Show();
        }
	}
}
