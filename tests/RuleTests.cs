/*
 * Each test builds a fresh TestGame on its own temporary data folder, which the using statement
 * deletes afterwards. Start boots the game and Play loads a level scene, closing its tip window if
 * one opens. Run then feeds text commands such as swipe, enter, wait, click, touch and collide.
 * Assertions read the printed screen text, found objects, PlayerPrefs and the engine log, where
 * plugin calls appear as lines. Saved and Promo are called before Start, and a second Start on the
 * same TestGame restarts over what the first run saved.
 */
using UnityEngine;
using Xunit;

// The rules the jobs rest on, each through the game as the player plays it
public class KickTests {
	// straight: a quick swipe up; bend: a strong swipe through a point on the side; high chip: a slow swipe up
	[Theory]
	[InlineData("swipe 512 218 512 600 0.3", false, 100)]
	[InlineData("swipe 512 150 512 750 0.1 800 450", true, 150)]
	[InlineData("swipe 512 218 512 700 0.7", true, 140)]
	public void Kick_BendsAndHighChipsAreTrickShotsWithBonusPoints(string swipe, bool trick, int score) {
		// The run uses the Android platform, and the GameServicesPluginAndroid line below is
		// checked on it.
		using var t = new TestGame(RuntimePlatform.Android);
		t.Start();
		t.Play(6);
		// The format is "swipe x1 y1 x2 y2 seconds", with an optional point the swipe passes
		// through. The first case moves 382 px in 0.3 s and is straight. The third moves 482 px in
		// 0.7 s and is a high chip.
		t.Run(swipe, "wait 0.5");
		// Find returns null for a missing object, so comparing it with trick checks both ways: a
		// trick shot shows the popup and a straight kick shows none.
		Assert.Equal(trick, TestGame.Find("PopupMessageComponent(Clone)") != null);
		Assert.Equal(trick, TestGame.Screen.Contains("PlusPanel"));
		Assert.Equal(trick, TestGame.Logged("GameServicesPluginAndroid.unlockIncrementalAchievement " + AchievementsIds.TRICKY_SHOT_KICKS_BEGINNER_ID));
		if (trick) Assert.Equal("Trick Shot!", TestGame.Text("PopupMessageComponent(Clone)"));
		if (trick) Assert.Equal(TestGame.Find<Level>("LevelObject").TrickPopupOffset, TestGame.Find("Main Camera/PopupMessageComponent(Clone)").transform.localPosition);
		// The wait covers the delay before the done screen. A trick adds its bonus to the plain
		// goal's 100: bend 150, chip 140.
		t.Run("enter Ball Goal", "wait 4");
		Assert.Contains("ScorePointsLabel \"" + score + "\"", TestGame.Screen);
	}
}

public class LevelStateTests {
	[Fact]
	public void BallStopping_FailsTheLevel_WithRetryAndMenuButNoNext() {
		using var t = new TestGame();
		t.Start();
		t.Play(6);
		t.Kick();
		// The kick never enters the goal, so five seconds let the ball stop and the level fail.
		t.Run("wait 5");
		Assert.Contains("FailedImage", TestGame.Screen);
		Assert.Contains("RetryButton", TestGame.Screen);
		Assert.DoesNotContain("NextButton", TestGame.Screen);
		// The Flurry event is named after the level, not after scene number 6.
		Assert.True(TestGame.Logged("FlurryPluginAndroid.LogEvent Level_level_004_Failed"));
		t.Run("click RetryButton");
		Assert.Equal(6, Application.loadedLevel);
	}

	[Fact]
	public void AFailureAfterTheLevelWasWon_OffersNext() {
		using var t = new TestGame();
		t.Start();
		t.Play(6);
		t.Score();
		// The level was already won by Score, so the later failure on the retried scene must offer
		// Next.
		t.Run("click RetryButton");
		t.Kick();
		t.Run("wait 5");
		Assert.Contains("FailedImage", TestGame.Screen);
		Assert.Contains("NextButton", TestGame.Screen);
	}

	[Fact]
	public void AGoalAfterCompletion_AddsItsPointsButDoesNotEndTheLevelAgain() {
		using var t = new TestGame();
		t.Start();
		t.Play(19);
		t.Kick();
		// Two goals and a crate after the first kick give 150 points in total, yet the completion
		// is logged only once.
		t.Run("enter Ball Goal", "enter Ball Goal", "enter Ball Crate", "wait 4");
		Assert.Contains("ScorePointsLabel \"150\"", TestGame.Screen);
		Assert.Equal(1, TestGame.Count("FlurryPluginAndroid.LogEvent Level_017_car_back_Completed"));
		Assert.False(TestGame.Logged("FlurryPluginAndroid.LogEvent Level_017_car_back_Failed"));
	}

	[Fact]
	public void TheGoldenBall_TurnsAFailureIntoASuccess() {
		using var t = new TestGame();
		t.Start();
		// The purchase is marked before Play, so the level's SkipButton uses the golden ball.
		BillingPluginAndroid.MarkOwned(TestGame.GoldenBall);
		t.Play(6);
		t.Run("click SkipButton");
		t.Kick();
		t.Run("wait 7");
		Assert.Contains("SuccessImage", TestGame.Screen);
		// The stored highest level moves from scene 6 to 7, as after a real success.
		Assert.Equal(7, PlayerPrefs.GetInt("HIGHEST_PLAYED_LEVEL"));
	}

	[Fact]
	public void ABallLostWhilePaused_IsIgnored() {
		using var t = new TestGame();
		t.Start();
		t.Play(6);
		t.Kick();
		// The ball leaves the level while paused and no failure follows. After BackButton resumes
		// play, the same exit fails the level.
		t.Run("click PauseButton", "exit Ball LevelObject", "wait 1");
		Assert.Contains("BackButton", TestGame.Screen);
		Assert.DoesNotContain("FailedImage", TestGame.Screen);
		t.Run("click BackButton", "exit Ball LevelObject", "wait 0.5");
		Assert.Contains("FailedImage", TestGame.Screen);
	}
}

public class LockTests {
	[Fact]
	public void SetOne_CompletingALevelUnlocksTheNextOnly() {
		using var t = new TestGame();
		t.Start();
		t.Play(3);
		t.Score();
		// Completing scene 3 opens the second tile and leaves the third locked.
		t.Run("click MenuButton", "touch SceneTileOne", "wait 1.5");
		Assert.Equal("cad_aberto", TestGame.Texture("LevelItem2/LockedTexture"));
		Assert.Equal("cad_fechado", TestGame.Texture("LevelItem3/LockedTexture"));
	}

	// set two's first level opens once set one reaches its last level, or with 1000 points in all
	[Theory]
	[InlineData("HIGHEST_PLAYED_LEVEL", 36)]
	[InlineData("HIGH_SCORE_VALUE_3", 1000f)]
	public void SetTwo_OpensByProgressOrByPoints(string key, object saved) {
		// The boxed type picks the store: 36 is an int and goes to SetInt, while 1000f goes to
		// SetFloat. An int 1000 would be written with SetInt instead.
		using var t = new TestGame().Saved(key, saved);
		t.Start();
		t.Run("touch SceneTileTwo", "wait 1.5");
		Assert.Equal("cad_aberto", TestGame.Texture("LevelItem1/LockedTexture"));
		Assert.Equal("cad_fechado", TestGame.Texture("LevelItem2/LockedTexture"));
		t.Run("touch LevelItem1");
		// The first tile of set two loads scene 37.
		Assert.Equal(37, Application.loadedLevel);
	}

	[Fact]
	public void ALockedTile_DoesNothing() {
		using var t = new TestGame();
		t.Start();
		// Run returns everything printed, so a tap on the locked tile must print no LoadLevel and
		// leave the menu and the tile in place.
		string printed = t.Run("touch SceneTileOne", "wait 1.5", "touch LevelItem2", "wait 1");
		Assert.DoesNotContain("LoadLevel", printed);
		Assert.Equal("main_menu", TestGame.Level);
		Assert.NotNull(TestGame.Find("LevelItem2"));
	}
}

public class SaveTests {
	[Fact]
	public void HighScore_OnlyAHigherScoreIsStored() {
		// 150 is saved before the first start. The straight kick in Score earns 100, which is
		// lower, so it must neither replace the stored score nor be submitted.
		using var t = new TestGame(RuntimePlatform.Android).Saved("HIGH_SCORE_VALUE_6", 150f);
		t.Start();
		t.Run("touch HighScoreBtn");
		t.Play(6);
		// The label pads the score to five digits.
		Assert.Contains("HighScoreLabel \"00150\"", TestGame.Screen);
		t.Score();
		Assert.Contains("SuccessImage", TestGame.Screen);
		Assert.DoesNotContain("Button HighScore ", TestGame.Screen);
		Assert.Equal(150f, PlayerPrefs.GetFloat("HIGH_SCORE_VALUE_6"));
		Assert.False(TestGame.Logged("GameServicesPluginAndroid.SubmitScore"));
	}

	[Fact]
	public void Sound_ItsSettingSurvivesARestart() {
		using var t = new TestGame();
		t.Start();
		t.Run("touch SoundBtn");
		// The same data folder is reused, so the restart must read back the muted setting.
		t.Start();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("somdesligadoimg", TestGame.Texture("SoundBtn"));
		Assert.False(TestGame.Find<AudioSource>("SoundMenu").isPlaying);
		t.Play(6);
		// DisableSoundButton in the pause dialog toggles sound back on, and the next restart gives
		// volume 100.
		t.Run("click PauseButton", "click DisableSoundButton");
		t.Start();
		Assert.Equal(100f, AudioListener.volume);
		Assert.Equal("somligadoimg", TestGame.Texture("SoundBtn"));
		Assert.True(TestGame.Find<AudioSource>("SoundMenu").isPlaying);
	}
}

public class LocalizationTests {
	[Fact]
	public void ALanguageWithoutADictionary_FallsBackToEnglish() {
		using var t = new TestGame(language: SystemLanguage.French);
		t.Start();
		Assert.Equal("PLAY", TestGame.Text("SceneTileOne/Label"));
		// The English title texture is 512 wide.
		Assert.Equal(512, TestGame.TextureWidth("MenuTitle"));
		// "level 3" is sent through Run rather than Play, so the tip window stays open to be
		// checked.
		t.Run("level 3");
		Assert.Contains("TipsLabel \"TIP: KICK TO SCORE\"", TestGame.Screen);
	}

	// the GUI skins have no Portuguese copy: the default ones paint the HUD, pause and store dialogs
	[Fact]
	public void AMissingLocalizedResource_FallsBackToTheDefault() {
		using var t = new TestGame(language: SystemLanguage.Portuguese);
		t.Start();
		// With billing off, the store opens only the coming-soon panel.
		t.Run("billing off", "touch StoreBtn");
		Assert.Contains("ComingSoonPanel", TestGame.Screen);
		t.Run("click CloseButton");
		t.Play(6);
		Assert.Contains("ResetButton", TestGame.Screen);
		t.Run("click PauseButton");
		Assert.Contains("PauseImage", TestGame.Screen);
	}
}

public class PromoTests {
	[Fact]
	public void Promo_AVersionNoNewerThanTheSavedOneIsNotSaved() {
		// The server starts at version 3 with the default URL. A second version-3 answer with a
		// new URL is ignored, and version 4 replaces it.
		using var t = new TestGame().Promo(TestGame.PromoJson(3));
		t.Start();
		t.Promo(TestGame.PromoJson(3, 1f, "http://other.example"));
		t.Start();
		Assert.Equal("http://promo.example/game", PlayerPrefs.GetString("__promo_url__"));
		t.Promo(TestGame.PromoJson(4, 1f, "http://other.example"));
		t.Start();
		Assert.Equal("http://other.example", PlayerPrefs.GetString("__promo_url__"));
	}

	[Theory]
	[InlineData(1f, true)]
	[InlineData(0f, false)]
	public void Promo_ThePanelShowsItWithItsProbability(float probability, bool shown) {
		// Only the two extremes are tested: probability 1 always shows the panel and 0 never does.
		// The check follows the second start.
		using var t = new TestGame().Promo(TestGame.PromoJson(1, probability));
		t.Start();
		t.Start();
		Assert.Equal(shown, TestGame.Find("RateUsBtn") != null);
		Assert.Equal(shown, TestGame.Logged("FlurryPluginAndroid.LogEvent Promotion_Displayed"));
	}

	// an empty answer, text that is not an object, an object without a version
	[Theory]
	[InlineData("")]
	[InlineData("[2]")]
	[InlineData("{\"promo_url\": \"http://promo.example/game\"}")]
	public void Promo_AnAnswerWithoutAVersionSavesNothing(string answer) {
		using var t = new TestGame().Promo(answer);
		t.Start();
		Assert.Equal("main_menu", TestGame.Level);
		Assert.False(PlayerPrefs.HasKey("__promo_version__"));
		Assert.False(PlayerPrefs.HasKey("__promo_url__"));
		// The served menu texture is 300 px wide, so a width of 256 shows that no promo texture
		// was loaded.
		Assert.Equal(256, TestGame.TextureWidth("PromoTexture"));
	}
}

public class RatePanelTests {
	// the second run; the run after the panel was answered "no"
	[Theory]
	[InlineData(2, null)]
	[InlineData(3, "RateNoButton")]
	public void RatePanel_NotBeforeTheThirdRunNorAfterAnAnswer(int runs, string answer) {
		using var t = new TestGame();
		// Two starts are too few. In the other case the third start shows the panel, "no" is
		// touched without opening a URL, and a fourth start must not show it again.
		for (int i = 0; i < runs; i++) t.Start();
		if (answer != null) {
			t.Run("wait 3", "touch " + answer);
			Assert.False(TestGame.Logged("OpenURL"));
			t.Start();
		}
		Assert.Null(TestGame.Find("RateUsBtn"));
	}
}

public class ShareDialogTests {
	[Fact]
	public void AFailedLogin_ShowsTheConnectionError_AndClosingResumesWithoutPosting() {
		using var t = new TestGame();
		t.Start();
		// The failure is set after Start, so only the login from the poster's share dialog fails.
		FacebookPluginAndroid.LoginFails = true;
		t.Play(4);
		t.Run("collide Ball WantedPoster", "wait 2", "click LoginButton");
		Assert.Contains("ConnectionError", TestGame.Screen);
		Assert.Contains("LoginButton", TestGame.Screen);
		t.Run("click CloseButton", "wait 2");
		Assert.DoesNotContain("LoginButton", TestGame.Screen);
		Assert.False(TestGame.Logged("FacebookPluginAndroid.PostPhoto"));
		// Closing the dialog resumes normal time.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AnUntickedTag_PostsWithoutTheFriend_AndNeverStopsAsking() {
		using var t = new TestGame();
		t.Start();
		FacebookPluginAndroid.AddFriend("Ana");
		t.Run("touch FaceBookBtn");
		t.Play(4);
		// TagButton unticks the friend, so the posted line must carry no " tag ".
		t.Run("wait 11", "collide Ball WantedPoster", "wait 2", "click TagButton", "click YesButton", "wait 2");
		Assert.True(TestGame.Logged("FacebookPluginAndroid.PostPhoto"));
		Assert.DoesNotContain(" tag ", Engine.Log.Find(l => l.StartsWith("FacebookPluginAndroid.PostPhoto")));
		t.Play(4);
		// After NeverButton, a later poster hit offers no share, so exactly one post is logged.
		t.Run("collide Ball WantedPoster", "wait 2", "click NeverButton", "wait 2");
		t.Play(4);
		t.Run("collide Ball WantedPoster", "wait 2");
		Assert.DoesNotContain("YesButton", TestGame.Screen);
		Assert.Equal(1, TestGame.Count("FacebookPluginAndroid.PostPhoto"));
	}
}
