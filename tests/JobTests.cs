/*
 * Each test builds a fresh TestGame in a using block and calls Start to reach the main menu. It
 * then drives the game with text commands passed to Run (touch, tap, swipe, click, wait, collide,
 * enter, exit, key, level, ads, billing, quit) or with the helpers Play, Kick and Score. Results
 * are read back from the scene objects (Find, Texture, Text, ScreenPoint), the drawn GUI text in
 * Screen, PlayerPrefs, Time.timeScale, audio sources, and the call record written through
 * Engine.Record, which Logged and Count search. PlayerPrefs survive a further Start on the same
 * TestGame, so repeated Start calls act as later runs; the run-count, resume and promo tests rely
 * on this. Play and the level command take a build index, which runs two ahead of the scene
 * numbers: index 3 is 001_goal, 6 is level_004 and 8 is 006_shelfes_with_bottles.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One test per job of the game, each from the host's start through its scenes and frame loop
public class JobTests {
	[Fact]
	public void Job01_Start_WakesTheManagersAndOpensTheMainMenuWithMusic() {
		using var t = new TestGame();
		string printed = t.Start();
		// Start returns what the host printed; the main menu is build index 2.
		Assert.Contains("level: 2 main_menu", printed);
		// The run counter is 1 after the first start; the rate-us and times-played tests raise it
		// by calling Start again.
		Assert.Equal(1, PlayerPrefs.GetInt("TRICKY_SHOT_RUN_COUNT"));
		// With sound on, the game sets the listener volume to 100, the same value Job06 expects
		// after sound is switched back on.
		Assert.Equal(100f, AudioListener.volume);
		Assert.True(TestGame.Find<AudioSource>("SoundMenu").isPlaying);
		// Ads stay off until the ads command enables them, so no ad plugin call of any kind is
		// expected yet.
		Assert.False(TestGame.Logged("AdPluginAndroid"));
	}

	[Fact]
	public void Job02_MainMenuTaps_PlayTileMovesToTheLevelSelectionAndAMoveCancels() {
		using var t = new TestGame();
		t.Start();
		Vector3 p = t.Game.ScreenPoint("SceneTileOne");
		// A 150-pixel drag down from the tile in 0.3 s is a move, not a tap, so the level
		// selection must not open.
		t.Run($"swipe {(int)p.x} {(int)p.y} {(int)p.x} {(int)p.y - 150} 0.3", "wait 1.5");
		Assert.Null(TestGame.Find("LevelItem1"));
		t.Run("touch SceneTileOne", "wait 1.5");
		Assert.NotNull(TestGame.Find("LevelItem1"));
		// The first tile builds exactly 34 level tiles: LevelItem34 exists and LevelItem35 does
		// not.
		Assert.NotNull(TestGame.Find("LevelItem34"));
		Assert.Null(TestGame.Find("LevelItem35"));
	}

	[Fact]
	public void Job03_LevelSelection_TilesShowProgressAndFlingsChangePage() {
		using var t = new TestGame();
		t.Start();
		t.Run("touch SceneTileOne", "wait 1.5");
		// On a fresh save level 1 is open and level 2 is locked; a tile's two digit textures spell
		// its number, 0 and 2 for level 2.
		Assert.Equal("cad_aberto", TestGame.Texture("LevelItem1/LockedTexture"));
		Assert.Equal("cad_fechado", TestGame.Texture("LevelItem2/LockedTexture"));
		Assert.Equal("0", TestGame.Texture("LevelItem2/NumLTexture"));
		Assert.Equal("2", TestGame.Texture("LevelItem2/NumRTexture"));
		Assert.Equal("page_1", TestGame.Texture("PageIndicator"));
		// A 500-pixel fling to the left in 0.3 s turns to the second page.
		t.Run("swipe 800 300 300 300 0.3", "wait 2");
		Assert.Equal("page_2", TestGame.Texture("PageIndicator"));
		// After the page turn, LevelItem21 must lie within the 1024-pixel-wide screen.
		Assert.InRange(t.Game.ScreenPoint("LevelItem21").x, 0f, 1024f);
		// The first rightward fling returns to page 1 and the second leaves the selection for the
		// main menu, so LevelItem1 is gone and SceneTileTwo can be touched.
		t.Run("swipe 300 300 800 300 0.3", "wait 2", "swipe 300 300 800 300 0.3", "wait 1.5");
		Assert.Null(TestGame.Find("LevelItem1"));
		t.Run("touch SceneTileTwo", "wait 1.5");
		// Levels under the second tile start locked by points rather than by the padlock.
		Assert.Equal("locked_by_points", TestGame.Texture("LevelItem1/LockedTexture"));
	}

	[Fact]
	public void Job04_PickALevel_AnUnlockedTileLoadsItsSceneBehindTheLoadingScreen() {
		using var t = new TestGame();
		t.Start();
		string printed = t.Run("touch SceneTileOne", "wait 1.5", "touch LevelItem1");
		// Both loading-screen textures are drawn while the scene loads.
		Assert.Contains("drawn while loading: loading, loading_asset", printed);
		Assert.Equal("001_goal", TestGame.Level);
		Assert.Contains("TipsLabel \"TIP: KICK TO SCORE\"", TestGame.Screen);
	}

	[Fact]
	public void Job05_Resume_LoadsTheLastPlayedLevelAfterARestart() {
		using var t = new TestGame();
		t.Start();
		// Playing build index 8 stores it as the last played level, and the second Start keeps
		// that record.
		t.Play(8);
		t.Start();
		t.Run("touch ResumeBtn");
		// Resume must load index 8 itself, the scene 006_shelfes_with_bottles.
		Assert.Equal(8, Application.loadedLevel);
		Assert.Equal("006_shelfes_with_bottles", TestGame.Level);
	}

	[Fact]
	public void Job06_Sound_MenuAndPauseButtonsSwitchSoundAndMusic() {
		using var t = new TestGame();
		t.Start();
		// Switching sound off in the menu swaps the button texture, mutes the listener, stops the
		// menu music and saves 0.
		t.Run("touch SoundBtn");
		Assert.Equal("somdesligadoimg", TestGame.Texture("SoundBtn"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(TestGame.Find<AudioSource>("SoundMenu").isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("SOUND_ENABLED"));
		// The saved setting carries into the level, where these sound sources stay silent.
		t.Play(6);
		Assert.False(TestGame.Find<AudioSource>("LevelObject").isPlaying);
		Assert.False(TestGame.Find<AudioSource>("Radio").isPlaying);
		// The pause menu's sound button is named after the current state: DisableSoundButton while
		// sound is off, EnableSoundButton while it is on. Clicking it switches sound back on and
		// starts LevelObject's sound.
		t.Run("click PauseButton");
		Assert.Contains("DisableSoundButton", TestGame.Screen);
		t.Run("click DisableSoundButton");
		Assert.Contains("EnableSoundButton", TestGame.Screen);
		Assert.Equal(100f, AudioListener.volume);
		Assert.True(TestGame.Find<AudioSource>("LevelObject").isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("SOUND_ENABLED"));
	}

	[Fact]
	public void Job07_Store_ComingSoonWithoutBillingElseTheStoreViewAndItsButtons() {
		using var t = new TestGame();
		t.Start();
		// Without billing, the store button only opens a Coming Soon panel, which pauses time
		// until CloseButton restores the time scale to 1.
		t.Run("billing off", "touch StoreBtn");
		Assert.Contains("ComingSoonPanel", TestGame.Screen);
		Assert.Equal(0f, Time.timeScale);
		t.Run("click CloseButton");
		Assert.DoesNotContain("ComingSoonPanel", TestGame.Screen);
		Assert.Equal(1f, Time.timeScale);
		// With billing, the store view opens after its 1.5 s move: the store button's renderer is
		// hidden and the buy button's collider is turned on.
		t.Run("billing on", "touch StoreBtn", "wait 1.5");
		Assert.False(TestGame.Find<Renderer>("StoreBtn").enabled);
		Assert.True(TestGame.Find<Collider>("StoreBtnBuy").enabled);
		t.Run("touch StoreBtnBuy");
		// Buying only sends the purchase request for the golden ball; the tap itself brings no
		// Golden Ball toast.
		Assert.True(TestGame.Logged("BillingPluginAndroid.Purchase " + TestGame.GoldenBall));
		Assert.False(TestGame.Logged("Toast Golden Ball"));
		t.Run("touch StoreBtnRestore");
		Assert.True(TestGame.Logged("BillingPluginAndroid.RestoreTransactions"));
		// Restore shows the English toast; Job18 checks the Portuguese one.
		Assert.True(TestGame.Logged("Toast The restore request is being processed!"));
		t.Run("touch StoreBtnBack", "wait 1.5");
		Assert.True(TestGame.Find<Renderer>("StoreBtn").enabled);
		Assert.False(TestGame.Find<Collider>("StoreBtnBuy").enabled);
	}

	[Fact]
	public void Job08_Credits_FadeInOverTheMenuAndATapGoesBack() {
		using var t = new TestGame();
		t.Start();
		t.Run("touch CreditsBtn", "wait 1");
		// The credits replace the menu scene, so the menu's InputManager is gone until the tap
		// brings the menu back.
		Assert.Null(TestGame.Find("InputManager"));
		Assert.Equal("credits", TestGame.Level);
		Assert.Contains("Texture - \"credits\"", TestGame.Screen);
		t.Run("tap 500 400", "wait 1");
		Assert.Equal("main_menu", TestGame.Level);
		Assert.NotNull(TestGame.Find("InputManager"));
		Assert.Null(TestGame.Find("CreditsController"));
		Assert.DoesNotContain("Texture", TestGame.Screen);
	}

	[Fact]
	public void Job09_LeaderboardsAndAchievements_LoginFirstThenShowAndReportHighScores() {
		using var t = new TestGame(RuntimePlatform.Android);
		// Ten starts are enough for the times-played achievement to be unlocked.
		for (int run = 0; run < 10; run++) t.Start();
		Assert.True(TestGame.Logged("GameServicesPluginAndroid.unlockAchievement " + AchievementsIds.TIMES_PLAYED));
		// While signed out, the first touch only signs in and shows no leaderboards; the second
		// touch, now signed in, shows them.
		t.Run("touch HighScoreBtn");
		Assert.True(TestGame.Logged("GameServicesPluginAndroid.Login"));
		Assert.False(TestGame.Logged("GameServicesPluginAndroid.ShowAllLeaderboards"));
		t.Run("touch HighScoreBtn", "touch AchievementsBtn");
		Assert.True(TestGame.Logged("GameServicesPluginAndroid.ShowAllLeaderboards"));
		Assert.True(TestGame.Logged("GameServicesPluginAndroid.ShowAchievements"));
		// A goal in index 6 scores 100, as in Job13, and that score is submitted to the high-score
		// board.
		t.Play(6);
		t.Score();
		Assert.True(TestGame.Logged("GameServicesPluginAndroid.SubmitScore com.ralmetec.trickyshot.highscore 100"));
	}

	[Fact]
	public void Job10_Facebook_LoginPostersAndTheShareDialog() {
		using var t = new TestGame();
		t.Start();
		FacebookPluginAndroid.AddFriend("Ana");
		// The first touch signs in and swaps the button to its logout image; the second signs out,
		// and the like button then asks to like the page.
		t.Run("touch FaceBookBtn");
		Assert.True(TestGame.Logged("FacebookPluginAndroid.Login ok"));
		Assert.Equal("facebooklinhaslogout", TestGame.Texture("FaceBookBtn"));
		t.Run("touch FaceBookBtn", "touch FacebookLikeButton");
		Assert.True(TestGame.Logged("FacebookPluginAndroid.Logout"));
		Assert.Equal("facebooklinhaslogin", TestGame.Texture("FaceBookBtn"));
		Assert.True(TestGame.Logged("FacebookPluginAndroid.LikePage"));
		t.Play(4);
		// Hitting the wanted poster while signed out pauses the game, shows the login button and
		// reads the whole 1024x768 screen.
		t.Run("collide Ball WantedPoster", "wait 2");
		Assert.Contains("LoginButton", TestGame.Screen);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(TestGame.Logged("ReadPixels 0,0 1024x768"));
		t.Run("click LoginButton");
		Assert.Contains("YesButton", TestGame.Screen);
		// Confirming posts the photo, closes the dialog and lets time run again.
		t.Run("click YesButton", "wait 2");
		Assert.True(TestGame.Logged("FacebookPluginAndroid.PostPhoto"));
		Assert.DoesNotContain("YesButton", TestGame.Screen);
		Assert.Equal(1f, Time.timeScale);
		// Within 10 s a friend's picture is fetched and put on the poster, 50 pixels wide.
		t.Run("wait 10");
		Assert.True(TestGame.Logged("FacebookPluginAndroid.GetPicture friend1"));
		Assert.Equal(50, TestGame.TextureWidth("WantedPoster/Photo"));
		// The friend frame brings up no share dialog and leaves time running.
		t.Run("collide Ball FriendFrame", "wait 2");
		Assert.DoesNotContain("YesButton", TestGame.Screen);
		Assert.Equal(1f, Time.timeScale);
		// the share dialog's pause stops the sheet's cloth until it closes
		t.Play(7);
		FacebookManager.Instance.RequestScreenshotAndPost(null);
		t.Run("wait 2");
		Assert.False(TestGame.Find<Cloth>("Sheet").enabled);
		t.Run("click NoButton", "wait 2");
		Assert.True(TestGame.Find<Cloth>("Sheet").enabled);
	}

	[Fact]
	public void Job11_RateUs_FromTheThirdRunThePanelSlidesInAndYesOpensTheStorePage() {
		using var t = new TestGame();
		// After three starts, the rate-us panel is shown from the third run on.
		t.Start();
		t.Start();
		t.Start();
		// The starting height is kept to check that the panel slides up by more than one unit
		// within 3 s.
		float y = TestGame.Find("RateUsBtn").transform.localPosition.y;
		Assert.Equal("rate_us", TestGame.Texture("RateUsBtn"));
		t.Run("wait 3");
		Assert.True(TestGame.Find("RateUsBtn").transform.localPosition.y > y + 1);
		t.Run("touch RateYesButton");
		Assert.True(TestGame.Logged("OpenURL https://play.google.com/store/apps/details?id=com.ralmetec.trickyshot"));
		// After Yes, the panel is removed within 2.5 s.
		t.Run("wait 2.5");
		Assert.Null(TestGame.Find("RateUsBtn"));
	}

	[Fact]
	public void Job12_Promotions_ANewPromoIsSavedShownAndOpened() {
		// A promo description of version 3 is served before the first start.
		using var t = new TestGame().Promo(TestGame.PromoJson(3));
		t.Start();
		// The first start saves the promo's version and link, stores its menu and level images in
		// the data folder, and gives PromoTexture the image's width of 300.
		Assert.Equal(3, PlayerPrefs.GetInt("__promo_version__"));
		Assert.Equal("http://promo.example/game", PlayerPrefs.GetString("__promo_url__"));
		Assert.True(File.Exists(Path.Combine(t.Data, "promo_menu.png")));
		Assert.True(File.Exists(Path.Combine(t.Data, "promo_level.png")));
		Assert.Equal(300, TestGame.TextureWidth("PromoTexture"));
		// On the next start the rate-us button wears the promo image, and Yes opens the promo link
		// instead of the store page and saves the clicked version.
		t.Start();
		Assert.Equal(300, TestGame.TextureWidth("RateUsBtn"));
		t.Run("wait 3", "touch RateYesButton");
		Assert.True(TestGame.Logged("OpenURL http://promo.example/game"));
		Assert.Equal(3, PlayerPrefs.GetInt("__promo_click_version__"));
	}

	[Fact]
	public void Job13_PlayALevel_AKickedBallReachingTheGoalScoresAndCompletesTheLevel() {
		using var t = new TestGame();
		t.Start();
		t.Play(6);
		t.Kick();
		Assert.True(TestGame.Find<Rigidbody>("Ball").velocity.z > 0);
		t.Run("enter Ball Goal");
		// Scoring pops up 100 points for 1.5 s and adds them to the HUD score, which is padded to
		// five digits.
		Assert.Equal("100", TestGame.Text("PopTextComponent(Clone)"));
		t.Run("wait 1.5");
		Assert.Null(TestGame.Find("PopTextComponent(Clone)"));
		Assert.Contains("ScoreLabel \"00100\"", TestGame.Screen);
		t.Run("wait 3");
		Assert.Contains("SuccessImage", TestGame.Screen);
		Assert.Contains("ScorePointsLabel \"100\"", TestGame.Screen);
	}

	[Fact]
	public void Job14_LevelHud_ScoresResetAndTheGoldenBallOnlyWhenOwned() {
		using var t = new TestGame();
		t.Start();
		t.Play(6);
		Assert.Contains("ResetButton", TestGame.Screen);
		// A level never scored shows 00000, and no skip button is offered without the golden ball.
		Assert.Contains("HighScoreLabel \"00000\"", TestGame.Screen);
		Assert.DoesNotContain("SkipButton", TestGame.Screen);
		BillingPluginAndroid.MarkOwned(TestGame.GoldenBall);
		// Once the golden ball is owned, Reset reloads index 6 (level_004) and the skip button
		// appears.
		string printed = t.Run("click ResetButton");
		Assert.Contains("LoadLevel 6 level_004", printed);
		Assert.Contains("SkipButton", TestGame.Screen);
		// After Skip, the button is gone and the ball has the GoldenBall material and a golden
		// trail.
		t.Run("click SkipButton", "wait 0.5");
		Assert.DoesNotContain("SkipButton", TestGame.Screen);
		Assert.Equal("GoldenBall", TestGame.Find<Renderer>("Ball").material.name);
		Assert.NotNull(TestGame.Find("GoldenTrail(Clone)"));
	}

	[Fact]
	public void Job15_PauseMenu_BackTipAdAndMenu() {
		using var t = new TestGame();
		t.Start();
		t.Play(6);
		// Pausing stops time and shows these six buttons.
		t.Run("click PauseButton");
		Assert.Equal(0f, Time.timeScale);
		foreach (string b in new[] { "BackButton", "GoalButton", "ResetButton", "MenuButton", "EnableSoundButton", "AdButton" })
			Assert.Contains(b, TestGame.Screen);
		// The goal button opens the level's tip; tapping the tip returns straight to play with
		// time running.
		t.Run("click GoalButton");
		Assert.Contains("TipPanel", TestGame.Screen);
		t.Run("click TipPanel");
		Assert.Contains("PauseButton", TestGame.Screen);
		Assert.Equal(1f, Time.timeScale);
		t.Run("click PauseButton", "click BackButton");
		Assert.Contains("PauseButton", TestGame.Screen);
		Assert.Equal(1f, Time.timeScale);
		t.Run("click PauseButton", "click AdButton");
		Assert.True(TestGame.Logged("FlurryPluginAndroid.LogEvent InHouseAd_Clicked"));
		// The in-house ad is logged to Flurry and then either opens a link or starts a purchase;
		// the test accepts either.
		Assert.True(TestGame.Logged("OpenURL") || TestGame.Logged("BillingPluginAndroid.Purchase"));
		// Leaving for the menu from pause must also leave the time scale at 1.
		t.Run("click MenuButton");
		Assert.Equal("main_menu", TestGame.Level);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Job16_LevelTip_FirstLoadPausesBehindTheTipUntilTapped() {
		using var t = new TestGame();
		t.Start();
		// Loading index 3 (001_goal) for the first time shows its tip and pauses.
		t.Run("level 3");
		Assert.Contains("TipsLabel \"TIP: KICK TO SCORE\"", TestGame.Screen);
		Assert.Equal(0f, Time.timeScale);
		t.Run("click TipPanel");
		Assert.DoesNotContain("TipPanel", TestGame.Screen);
		Assert.Equal(1f, Time.timeScale);
		// Reloading the same level does not show the tip again.
		t.Run("click ResetButton");
		Assert.DoesNotContain("TipPanel", TestGame.Screen);
		// A level name with no tip image gives a tip menu with no texture.
		var tip = new LevelTipMenu(new GUISkin());
		tip.Initialize("level_without_tip");
		Assert.False(tip.LevelHasTexture());
	}

	[Fact]
	public void Job17_LevelDone_SuccessSavesProgressAndOffersNextRetryMenuAndTheBadge() {
		using var t = new TestGame(RuntimePlatform.Android);
		t.Start();
		// This touch signs in to game services first, so the later high-score button can show the
		// leaderboards.
		t.Run("touch HighScoreBtn");
		t.Play(6);
		t.Score();
		foreach (string b in new[] { "NextButton", "RetryButton", "MenuButton", "AdButton", "HighScore" })
			Assert.Contains(b, TestGame.Screen);
		// Success saves the 100 points under the level's index and raises the highest played level
		// to the next index, 7, which Next then loads.
		Assert.Equal(100f, PlayerPrefs.GetFloat("HIGH_SCORE_VALUE_6"));
		Assert.Equal(7, PlayerPrefs.GetInt("HIGHEST_PLAYED_LEVEL"));
		t.Run("click HighScore");
		Assert.True(TestGame.Logged("GameServicesPluginAndroid.ShowAllLeaderboards"));
		t.Run("click NextButton");
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void Job18_Localization_PortugueseStringsAndImages() {
		// Portuguese as the system language selects Portuguese strings and images, such as the
		// 532-pixel-wide title.
		using var t = new TestGame(language: SystemLanguage.Portuguese);
		t.Start();
		Assert.Equal("JOGAR", TestGame.Text("SceneTileOne/Label"));
		Assert.Equal(532, TestGame.TextureWidth("MenuTitle"));
		t.Run("level 3");
		Assert.Contains("TipsLabel \"DICA: CHUTE PARA FAZER O GOL!\"", TestGame.Screen);
		t.Run("click CloseButton", "level 2", "touch StoreBtn", "wait 1.5", "touch StoreBtnRestore");
		Assert.True(TestGame.Logged("Toast Seu pedido está sendo processado!"));
	}

	[Fact]
	public void Job19_LevelProps_SoundsBreakablesAndTheCarTrunkFailure() {
		using var t = new TestGame();
		t.Start();
		t.Play(6);
		// Hitting the crate plays one of its child sources; hitting the bell reports its
		// achievement through Flurry.
		t.Run("collide Ball Crate", "collide Ball Bell");
		Assert.Contains(TestGame.Find("Crate").GetComponentsInChildren<AudioSource>(), a => a.isPlaying);
		Assert.True(TestGame.Logged("FlurryPluginAndroid.LogEvent UnlockAchievement " + AchievementsIds.BELL_RING));
		t.Run("collide Ball Bottle2");
		Assert.True(TestGame.Find<AudioSource>("Shelf").isPlaying);
		t.Play(7);
		t.Run("collide Ball Luminaria");
		Assert.False(TestGame.Find<Renderer>("LuminariaVidros05").enabled);
		t.Play(19);
		t.Kick();
		// In index 19, the crate landing in the car trunk fails the level within half a second.
		t.Run("enter Crate CarTrunk", "wait 0.5");
		Assert.Contains("FailedImage", TestGame.Screen);
		t.Play(26);
		var start = new Vector3[5];
		// The start positions are kept to check that each balloon drifts more than 0.5 units in 10
		// s.
		for (int i = 0; i < 5; i++) start[i] = TestGame.Find("Balloon" + (i + 1)).transform.position;
		t.Run("wait 10");
		for (int i = 0; i < 5; i++) Assert.True(Vector3.Distance(start[i], TestGame.Find("Balloon" + (i + 1)).transform.position) > 0.5f);
		// The pop clip is read before the balloon is destroyed; afterwards it must be playing on a
		// source other than the Ball's.
		AudioClip pop = TestGame.Find<AudioSource>("Balloon1").clip;
		t.Run("collide Ball Balloon1");
		Assert.Null(TestGame.Find("Balloon1"));
		Assert.Contains(Object.FindSceneObjectsOfType(typeof(AudioSource)), o => o is AudioSource a && a.clip == pop && a.isPlaying && a.name != "Ball");
	}

	[Fact]
	public void Job20_SlowMotion_BulletTimeAndDominoCameras() {
		using var t = new TestGame();
		t.Start();
		t.Play(25);
		t.Run("enter Ball BulletTime");
		// Entering the bullet-time zone slows time to 0.4 and switches on the collision camera;
		// leaving restores both.
		Assert.Equal(0.4f, Time.timeScale, 3);
		Assert.True(TestGame.Find<Camera>("CollisionCamera").enabled);
		t.Run("exit Ball BulletTime");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(TestGame.Find<Camera>("CollisionCamera").enabled);
		// A second entry no longer slows time.
		t.Run("enter Ball BulletTime");
		Assert.Equal(1f, Time.timeScale);
		t.Play(54);
		// The domino trigger turns the collision camera on, and it is off again within 3.5 s.
		t.Run("enter Ball DominoTrigger");
		Assert.True(TestGame.Find<Camera>("CollisionCamera").enabled);
		t.Run("wait 3.5");
		Assert.False(TestGame.Find<Camera>("CollisionCamera").enabled);
	}

	[Fact]
	public void Job21_SpeedTrap_TheSignShowsAFastKicksSpeedAndReportsIt() {
		using var t = new TestGame(RuntimePlatform.Android);
		t.Start();
		// A friend's stored score of 905 appears on the sign as 90.5, a tenth of it.
		FacebookPluginAndroid.AddFriend("Ana", 905);
		t.Run("touch HighScoreBtn", "touch FaceBookBtn");
		t.Play(16);
		Assert.Equal("Ana : 90.5  ", TestGame.Text("TopScorers"));
		// A 482-pixel upward swipe in 0.1 s must kick at 100 km/h or more; the speed in m/s times
		// 3.6 gives km/h.
		t.Run("swipe 512 218 512 700 0.1");
		float kmh = TestGame.Find<Rigidbody>("Ball").velocity.magnitude * 3.6f;
		Assert.True(kmh >= 100, "kick speed " + kmh);
		t.Run("enter Ball Goal");
		// The sign and the speed board get the speed rounded to whole km/h, and a kick of at least
		// 100 km/h unlocks the power-kicker achievement.
		Assert.Equal(Mathf.RoundToInt(kmh).ToString(), TestGame.Text("YourSpeedSign"));
		Assert.True(TestGame.Logged("GameServicesPluginAndroid.SubmitScore com.ralmetec.trickyshot.speedlimit " + Mathf.RoundToInt(kmh)));
		Assert.True(TestGame.Logged("GameServicesPluginAndroid.unlockAchievement " + AchievementsIds.POWER_KICKER_100));
		Assert.True(TestGame.Logged("FlurryPluginAndroid.LogEvent MaxBallSpeed"));
		Assert.True(TestGame.Logged("FacebookPluginAndroid.PostScore"));
		// The camera holds still for a second after the goal; the success panel follows within 3
		// more seconds.
		Vector3 cam = Camera.main.transform.position;
		t.Run("wait 1");
		Assert.Equal(cam, Camera.main.transform.position);
		t.Run("wait 3");
		Assert.Contains("SuccessImage", TestGame.Screen);
	}

	[Fact]
	public void Job22_CameraFollow_TheCameraFollowsTheKickedBallWithinItsRange() {
		using var t = new TestGame();
		t.Start();
		t.Play(6);
		// A swipe up and to the right makes the camera follow: after 1 s it has passed z = -9 and
		// moved to an x between 0 and 4.5.
		t.Run("swipe 512 218 700 600 0.3", "wait 1");
		Vector3 cam = Camera.main.transform.position;
		Assert.True(cam.z > -9f, "camera z " + cam.z);
		Assert.True(cam.x > 0 && cam.x <= 4.5f, "camera x " + cam.x);
		t.Run("wait 5");
		// The camera never passes z = 20 - 9.25 = 10.75, with 0.01 allowed for rounding.
		Assert.True(Camera.main.transform.position.z <= 20 - 9.25f + 0.01f);
	}

	[Fact]
	public void Job23_Ads_StartDisabledAndEnablingShowsTheBanner() {
		using var t = new TestGame();
		t.Start();
		Assert.False(TestGame.Logged("AdPluginAndroid"));
		// Each ads command gives one ad plugin call: on initialises, the main menu (index 2) shows
		// the banner, hide hides it, and off destroys it.
		t.Run("ads on");
		Assert.True(TestGame.Logged("AdPluginAndroid.Init"));
		t.Run("level 2");
		Assert.True(TestGame.Logged("AdPluginAndroid.ShowAd"));
		t.Run("ads hide");
		Assert.True(TestGame.Logged("AdPluginAndroid.HideAd"));
		t.Run("ads off");
		Assert.True(TestGame.Logged("AdPluginAndroid.destroyAd"));
	}

	[Fact]
	public void Job24_BackKey_AndroidAsksOnceAndQuitsOnlyWhenConfirmed() {
		using var t = new TestGame(RuntimePlatform.Android);
		t.Start();
		// Two quick presses of Escape open the quit dialog only once.
		t.Run("key Escape", "key Escape");
		Assert.Equal(1, TestGame.Count("AndroidToolsPlugin.ShowQuitDialog"));
		// Declining keeps the game running and a later Escape asks again; only yes quits.
		t.Run("quit no");
		Assert.False(Application.isQuitting);
		t.Run("key Escape");
		Assert.Equal(2, TestGame.Count("AndroidToolsPlugin.ShowQuitDialog"));
		t.Run("quit yes");
		Assert.True(TestGame.Logged("Quit"));
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void Job25_TestBall_KicksTheSameWayAndItsResetReloads() {
		using var t = new TestGame();
		t.Start();
		t.Play(5);
		t.Kick();
		Assert.True(TestGame.Find<Rigidbody>("Ball").velocity.z > 0);
		// The test ball's Reset reloads index 5 and puts the ball back at the origin.
		string printed = t.Run("click Reset");
		Assert.Contains("LoadLevel 5", printed);
		Assert.Equal(Vector3.zero, TestGame.Find("Ball").transform.position);
		// A swipe that starts and ends at the same point still kicks, at a speed of at least 1 and
		// at most TestKickForce divided by the ball's mass.
		t.Run("swipe 512 358 512 358 0.5");
		Rigidbody ball = TestGame.Find<Rigidbody>("Ball");
		Assert.InRange(ball.velocity.magnitude, 1f, TestGame.Find<BallTester>("Ball").TestKickForce / ball.mass);
	}

	[Fact]
	public void Job26_MenuBarrel_AVerticalDragRollsOnWithInertiaAndStops() {
		using var t = new TestGame();
		t.Start();
		foreach (string name in new[] { "LevelBarrel", "LevelBarrell" }) {
			Vector3 p = t.Game.ScreenPoint(name);
			// Each barrel gets a 200-pixel upward drag in 0.1 s, starting from its own screen
			// position.
			t.Run($"swipe {(int)p.x} {(int)p.y} {(int)p.x} {(int)p.y + 200} 0.1");
			Quaternion released = TestGame.Find(name).transform.rotation;
			if (name == "LevelBarrel") Assert.True(TestGame.Find<AudioSource>(name).isPlaying);
			t.Run("wait 0.2");
			// 0.2 s after release the barrel is still turning; after 3 s more its rotation no
			// longer changes over half a second.
			Assert.NotEqual(released, TestGame.Find(name).transform.rotation);
			t.Run("wait 3");
			Quaternion still = TestGame.Find(name).transform.rotation;
			t.Run("wait 0.5");
			Assert.Equal(still, TestGame.Find(name).transform.rotation);
		}
		// Once the barrel has stopped, LevelBarrel's sound is off too.
		Assert.False(TestGame.Find<AudioSource>("LevelBarrel").isPlaying);
	}
}
