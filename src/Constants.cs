/*
 * Holds the interstitial and rewarded ad unit identifiers that CustomAds passes when loading ads.
 */
using UnityEngine;

public class Constants : MonoBehaviour {

	public const string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	public const string rewardUnitId = "YOUR_REWARDED_AD_UNIT_ID";

}
