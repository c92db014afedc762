// Stand-in for the native plug-in bridge to the ad network and the leaderboard: each ad logs the ad that it would show;
// the leaderboard is UnityEngine.Social's, and a score goes to GameCenter.sendScore, where the game reports it.
using UnityEngine;

public static class Binding {
	public static void SplashPreload() { Debug.Log("ad: splash preloaded"); }
	public static void showBackKeyAd() { Debug.Log("ad: back key ad shown"); }
	public static void showMoreGames() { Debug.Log("ad: more games shown"); }
	public static void showRecommend() { Debug.Log("ad: recommended apps shown"); }
	public static void ShowRanking() { Social.ShowLeaderboardUI(); }
	public static void SendScore(int score) { GameCenter.sendScore(score); }
}
