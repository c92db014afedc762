// Stand-in for the iAd banner helper, an ad service: it only logs that the banner is shown.
using UnityEngine;

public static class AdBannerObserver {
	public static void Initialize() { Debug.Log("ad: banner shown"); }
}
