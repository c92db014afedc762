// One short test for each job in ../shared/jobs.md, played through the example's levels, then the rules that the jobs rest on.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// the scripts keep static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance per test and the constructor points Console at a fresh writer, so the
/// Debug.Log lines a test checks are its own; the scene, PlayerPrefs and Social stay static across
/// tests, so tests set what they rely on.
/// </summary>
public class GameTests {
	const string board = "com.dorneno.GigamoriBurger.HighScore";
	StringWriter output = new StringWriter();

	public GameTests() { Console.SetOut(output); }

	/// <summary>
	/// Plays the lines in order and returns the screen after the last one, or "" for none.
	/// </summary>
	static string Do(params string[] lines) {
		string screen = "";
		foreach(string line in lines)
			screen = Player.Do(line);
		return screen;
	}

	// from the menu, as a player starts a game
	static string Play() {
		Player.Start("Menu");
		return Do("tap StartButton", "wait 0.2");
	}

	// each piece made, dropped and landed
	static string Stack(int pieces) {
		string screen = "";
		for(int i = 0; i < pieces; i++)
			screen = Do("touch 240 300 Began", "touch 240 300 Moved", "touch 240 300 Ended", "hit Piece(Clone)");
		return screen;
	}

	/// <summary>
	/// "wait 5.1" is 153 frames, past the countdown that starts at 5.
	/// </summary>
	static string Finish(int pieces) {
		Stack(pieces);
		return Do("tap FinishButton", "hit BunTop", "wait 5.1");
	}

	static Rigidbody[] Pieces() { return Engine.scene.Where(g => g.name == "Piece(Clone)").Select(g => g.rigidbody).ToArray(); }

	[Fact]
	public void MusicIsKeptAcrossLevelsRestartsFadesAndPauses() {
		Player.Start("Menu");
		GameObject music = GameObject.Find("BGM");
		Player.Start("Menu");
		// Start reloads the menu, yet the same music object is still the only one.
		Assert.Same(music, Engine.scene.Single(g => g.name == "BGM"));
		BGM.audioPause(true);
		Assert.False(BGM.musicAudio.isPlaying);
		BGM.audioFadeOut = false;
		BGM.initAudio = false;
		Do("wait 0.1");
		Assert.Equal("mainBgm", BGM.musicAudio.clip.name);
		Assert.True(BGM.musicAudio.loop && BGM.musicAudio.isPlaying);
		Assert.Equal(0.5f, BGM.musicAudio.volume);
		BGM.audioFadeOut = true;
		Do("wait 0.1");
		// Three frames of fading take 0.5 down to about 0.47; after 60 more the AudioSource
		// setter's clamp holds it at 0.
		Assert.Equal(0.47f, BGM.musicAudio.volume, 3);
		Do("wait 2");
		Assert.Equal(0f, BGM.musicAudio.volume);
	}

	[Fact]
	public void MenuSetsUpTheAdsAndShowsTheBestScore() {
		PlayerPrefs.SetInt("HighScore", 0);
		string screen = Player.Start("Menu");
		// The banner log comes right before the splash preload.
		Assert.Contains("ad: banner shown\nad: splash preloaded", output.ToString());
		Assert.DoesNotContain("HighScore", screen);
		Assert.DoesNotContain("DanSprite", screen);
		PlayerPrefs.SetInt("HighScore", 7);
		Assert.Contains("HighScoreSprite, HighScoreLabel \"7\", DanSprite", Player.Start("Menu"));
	}

	[Fact]
	public void BackKeyShowsTheAdOnceUntilFocusComesBack() {
		Player.Start("Menu");
		Do("key Escape", "key Escape");
		// A second Escape shows no second ad; "focus" runs no frame, but the key after it shows
		// the ad again.
		Assert.Single(Regex.Matches(output.ToString(), "back key ad"));
		Do("focus", "key Escape");
		Assert.Equal(2, Regex.Matches(output.ToString(), "back key ad").Count);
	}

	[Fact]
	public void ButtonsLoadTheLevelsAndShowTheAds() {
		Player.Start("Menu");
		Do("tap MoreGamesButton", "tap RecommendButton", "wait 0.1");
		Assert.Contains("ad: more games shown\nad: recommended apps shown", output.ToString());
		Assert.Contains("PizzaGenerator", Do("tap HowtoButton", "wait 0.1"));
		Assert.Contains("Menu", Do("tap BackButton", "wait 0.1"));
		Assert.True(BGM.audioFadeOut);
		Assert.DoesNotContain("GameController", Do("tap StartButton"));
		Assert.Contains("GameController", Do("wait 0.1"));
		Assert.Contains("mainBgm 0.5", Do("wait 0.1"));
	}

	[Fact]
	public void APieceFollowsTheFingerDropsAndCountsWhenItLands() {
		Play();
		Do("touch 240 300 Began");
		Rigidbody piece = Pieces().Single();
		Assert.False(piece.useGravity);
		Do("touch 120 400 Stationary");
		// With the camera at the origin, size 1, on a 480 by 800 screen: x = (120/480*2-1)*480/800
		// = -0.3 and y = 400/800*2-1 = 0; z is -0.1 while held and 0 after release.
		Assert.Equal(new Vector3(-0.3f, 0, -0.1f), piece.transform.position);
		Do("touch 120 400 Ended");
		Assert.Equal(new Vector3(-0.3f, 0, 0), piece.transform.position);
		Assert.True(piece.useGravity);
		Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, piece.constraints);
		Assert.Contains("CountLabel \"1\"", Do("hit Piece(Clone)"));
		Assert.Equal(1, piece.drag);
		Assert.True(piece.audio.isPlaying);
	}

	[Fact]
	public void ReleasingAPieceOnACountOfFiveZoomsOut() {
		Play();
		Assert.Contains("Main Camera (0,0,0) size 1,", Do("touch 240 300 Began", "touch 240 300 Ended", "wait 1", "hit Piece(Clone)"));
		Stack(4);
		string screen = Do("touch 240 300 Began", "touch 240 300 Moved", "touch 240 300 Ended", "wait 1.1");
		Assert.Contains("Main Camera (0,0.52,0) size 1.52", screen);
		Assert.Contains("BunTop (0,1.53,2)", screen);
	}

	[Fact]
	public void FinishDropsTheBunTopCountsDownAndShowsTheCount() {
		Assert.DoesNotContain("FinishButton", Play());
		// The finish button is absent at the start and shown once two pieces have landed.
		Assert.Contains("FinishButton", Stack(2));
		Assert.Contains("BunTop (0,0.65,0) gravity", Do("tap FinishButton"));
		Assert.Contains("CountDownLabel \"5\"", Do("hit BunTop"));
		Assert.True(((AudioSource)GameObject.Find("GameController").GetComponent("AudioSource")).loop);
		Assert.Contains("countDownAudio 1", Do("wait 4.5"));
		// Half a second after the clip was still playing, the round is over with the count of 2
		// shown.
		string screen = Do("wait 0.5");
		Assert.Contains("ReplayButton", screen);
		Assert.Contains("BurgerCountLabel \"2\", DanSprite", screen);
		Assert.DoesNotContain("CountDownLabel", screen);
		Assert.True(Pieces().Last().constraints == RigidbodyConstraints.FreezeAll);
	}

	[Fact]
	public void ABetterCountIsSavedWithFireworksElseSparkles() {
		// PlayerPrefs keeps values across tests, so the best is reset first.
		PlayerPrefs.SetInt("HighScore", 0);
		Play();
		string screen = Finish(2);
		Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
		Assert.Contains("HighScoreSprite, Fireworks", screen);
		Assert.Contains("mainBgm 0.4", screen);
		Assert.Contains("finshSoundHighScore 1", screen);
		// A second round of 1 stays below the saved 2, so the best is kept and sparkles show
		// instead of fireworks.
		Play();
		screen = Finish(1);
		Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
		Assert.Contains("Sparkle Rising", screen);
		Assert.DoesNotContain("Fireworks", screen);
		Assert.Contains("mainBgm 0.4", screen);
		Assert.Contains("finshSound 1", screen);
	}

	[Fact]
	public void TheDeadZoneFailsTheGameAndReplayStartsAgain() {
		Play();
		Stack(1);
		string screen = Do("hit DeadZone", "wait 0.1");
		Assert.Contains("ReplayButton", screen);
		Assert.Contains("CountLabel \"\", FailSprite", screen);
		Assert.Contains("mainBgm 0.4", screen);
		Assert.Contains("gameOverAudio 1", screen);
		screen = Do("tap ReplayButton", "wait 0.2");
		Assert.Contains("CountLabel \"0\"", screen);
		Assert.DoesNotContain("FailSprite", screen);
	}

	[Fact]
	public void TheFinalCountIsReportedToTheLeaderboard() {
		Play();
		// Social keeps only a higher score, so the boards are cleared before 3 is reported.
		Social.leaderboards.Clear();
		Finish(3);
		Assert.Equal(3, Social.leaderboards[board]);
		Assert.Contains("Successfully send score : 3", output.ToString());
	}

	[Fact]
	public void RankingShowsTheLeaderboard() {
		Play();
		Finish(4);
		Player.Start("Menu");
		Do("tap RankingButton", "wait 0.1");
		// Compared with the stored value, since an earlier test may have reported a higher score.
		Assert.Contains("leaderboard " + board + ": " + Social.leaderboards[board], output.ToString());
	}

	[Fact]
	public void HowtoMakesAPizzaAtThePointerWithoutGravity() {
		Player.Start("Menu");
		// This touch leaves mousePosition at (360,600) for the Howto level: x =
		// (360/480*2-1)*480/800 = 0.3, y = 600/800*2-1 = 0.5.
		Do("touch 360 600 Moved");
		Assert.Contains("Pizza(Clone) (0.3,0.5,10)", Player.Start("Howto"));
		Assert.False(PizzaGenerator.pizzaClone.useGravity);
	}

	[Fact]
	public void TouchesBelowOrAboveTheBandMakeNoPiece() {
		Play();
		// y 100 and y 610 both lie outside the rows where a touch starts a piece.
		Do("touch 240 100 Began", "touch 240 610 Began");
		Assert.Empty(Pieces());
	}

	[Fact]
	public void NoNextPieceUntilTheLastLandedAndItCountsOnce() {
		Play();
		// The second Began comes before the first piece landed, so no second piece is made.
		Do("touch 240 300 Began", "touch 240 300 Ended", "touch 240 300 Began", "touch 240 300 Moved");
		Assert.Single(Pieces());
		// A second trigger on the same landed piece does not count again.
		Do("hit Piece(Clone)", "hit Piece(Clone)");
		Assert.Equal(1, Burger.burgerCount);
		Do("touch 240 300 Began", "touch 240 300 Moved");
		Assert.Equal(2, Pieces().Length);
	}

	[Fact]
	public void ACountEqualToTheBestIsNoNewBest() {
		PlayerPrefs.SetInt("HighScore", 1);
		Play();
		Assert.Contains("finshSound 1", Finish(1));
	}

	[Fact]
	public void AFailDuringTheCountdownEndsTheRoundWithoutAFinalCount() {
		Play();
		Stack(1);
		// Cleared so the check on "send score" sees only this round.
		output.GetStringBuilder().Clear();
		// The dead zone is hit one second into the countdown, and the wait then runs past where
		// the count would have ended.
		string screen = Do("tap FinishButton", "hit BunTop", "wait 1", "hit DeadZone", "wait 5");
		Assert.Contains("FailSprite", screen);
		Assert.DoesNotContain("BurgerCountLabel", screen);
		Assert.DoesNotContain("CountDownLabel", screen);
		Assert.DoesNotContain("send score", output.ToString());
	}
}
