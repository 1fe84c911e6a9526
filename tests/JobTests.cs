/*
 * End-to-end tests that each boot the game, drive it with tap, key, swipe and wait commands, and
 * check the text screen dump, saved values and the host log. A control appears on screen as its
 * name, its quoted label and "(off)" when disabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the example's scene and commands.
/// </summary>
public class JobTests
{
	/// <summary>
	/// A fresh save starts with 3 hints and sound on (toggle state 0); a second start at 320 by 480
	/// loads the small base scene instead, and a loaded Coin reports its prefab name in its save
	/// data.
	/// </summary>
	[Fact]
	public void StartLoadsTheBaseSceneSeedsTheSaveAndShowsTheMainMenu()
	{
		Game.Start();
		Assert.Equal("BaseScene", Application.loadedLevelName);
		Assert.Equal(3, GameManager.GetHintCount());
		Assert.Contains("panels: MainMenu\n", Game.Screen.Replace("\r", ""));
		Assert.Equal(0, Game.Get<UIStateToggleBtn>("Sound").StateNum);
		Assert.True(Game.Get<AudioSource>("GameManager").isPlaying);
		Assert.Contains("banner shown", Host.Log);
		Assert.Contains("interstitial shown: StartUp", Host.Log);

		Game.Start(320, 480);
		Assert.Equal("BaseSceneSmall", Application.loadedLevelName);
		Assert.Equal("Coin", GameManager.LoadObject("Coin").GetComponent<Coin>().GetSaveData()["prefab"]);
	}

	/// <summary>
	/// With no progress only Chapter 1 is open. Saving 60 into chapterUnlock1 and reopening the
	/// list (back, then Play) moves the opening on by one, so Chapter 2 opens and Chapter 3 is off.
	/// </summary>
	[Fact]
	public void ChapterSelectOpensChaptersAfterSixtyLevelsOfThePreviousOne()
	{
		Game.Start();
		Game.Do("tap Play");
		Assert.Contains("Chapter1 \"Chapter 1\" | Chapter2 \"Chapter 2\" (off)", Game.Screen);

		GRSavableInt unlocked = new GRSavableInt(GameManager.defaultUser) { Value = 60 };
		unlocked.Save("chapterUnlock1");
		Game.Do("tap ChapterBack", "tap Play");
		Assert.Equal(1, GameManager.chapterUnlockValue);
		Assert.Contains("Chapter2 \"Chapter 2\" | Chapter3 \"Chapter 3\" (off)", Game.Screen);
	}

	/// <summary>
	/// Level indexes are zero-based while labels are one-based: two stars on index 0 show as "1**".
	/// Reopening the list resets a moved button to zero and opens on the page last scrolled to,
	/// stored per chapter in PlayerPrefs.
	/// </summary>
	[Fact]
	public void LevelSelectEnablesUnlockedLevelsShowsStarsAndOpensTheRememberedPage()
	{
		Game.Start();
		GameManager.SetLevelStarCount(1, 0, 2);
		Game.Do("tap Play", "tap Chapter1");
		Assert.Contains("Level1 \"1**\" | Level2 \"2\" (off)", Game.Screen);
		Host.Find("Level2").transform.localPosition = Vector3.one;
		Game.Do("tap LevelBack", "tap Chapter1");
		Assert.Equal(Vector3.zero, Host.Find("Level2").transform.localPosition);
		Game.Get<UIScrollList>("LevelList").ScrollToItem(1, 0f);
		Game.Do("tap LevelBack", "tap Chapter1");
		Assert.Equal(1, PlayerPrefs.GetInt(Prefs.PLAYERPREF_CHAPTERLEVELPAGE + 1));
		Assert.Contains("Dot1 off | Dot2 on", Game.Screen);

		// After playing Level1 the list comes back on the first page.
		Game.Do("tap Level1", "tap Menu");
		Assert.Contains("Dot1 on | Dot2 off", Game.Screen);
	}

	/// <summary>
	/// Level 1-1 lays its pieces out around the centre of the 640 by 960 screen, hides the arrow's
	/// renderer and turns swipes on.
	/// </summary>
	[Fact]
	public void ALevelButtonBuildsTheLevelAndStartsTheGame()
	{
		Game.Start();
		Game.Level(1, 1);
		Assert.Contains("panels: InGameHUD", Game.Screen);
		Assert.Contains("pieces: Ninja (320,480) | Coin (508,480) | HintArrow (226,480) | HelpSwipe (320,386)", Game.Screen);
		Assert.False(Host.Find("Arrow").renderer.enabled);
		Assert.True(NinjaManager.swipeActive);
	}

	/// <summary>
	/// Level 2 must be unlocked first. The first swipe only knocks off armour, leaving two ninjas;
	/// after half a second a horizontal swipe kills one, leaving the horizontal corpse, and its
	/// star flies right at over 14 units a second.
	/// </summary>
	[Fact]
	public void ASwipeTakesArmourFirstThenKillsTheNinjaAndThrowsItsWeapon()
	{
		Game.Start();
		GameManager.UnlockNextLevelUnlockNumber(1, 0);
		Game.Level(1, 2);
		Game.Do("swipe 440 480 520 480");
		Assert.Equal(1, Game.Count("ArmorBody(Clone)"));
		Assert.Equal(2, Game.Count("Ninja(Clone)"));
		Game.Do("wait 0.5", "swipe 100 480 220 480");
		Assert.Contains("Swipes: 2", Game.Screen);
		Assert.Equal(1, Game.Count("DeadNinjaHoriz(Clone)"));
		// The trail sits at screen x 208 on the second swipe's line, at z -10.
		Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(208f, 480f, 0f)).x, Host.Find("TouchTrail").transform.position.x, 3);
		Assert.Equal(-10f, Host.Find("TouchTrail").transform.position.z);
		Assert.True(Host.Find("ThrowingStar(Clone)").rigidbody.velocity.x > 14f);
	}

	/// <summary>
	/// The coin's star shows after 0.3 s, but completion waits about another second, then saves 1
	/// star and score 100 and unlocks level 2.
	/// </summary>
	[Fact]
	public void PlayingTheFirstLevelCollectsTheCoinCompletesItAndGoesOn()
	{
		Game.Start();
		Game.Level(1, 1);
		Game.Do("swipe 200 480 440 480");
		Assert.Null(NinjaManager.helpSwipe);
		Game.Do("wait 0.3");
		Assert.Contains("Stars: 1", Game.Screen);
		Assert.DoesNotContain("CompleteText", Game.Screen);
		Game.Do("wait 1");
		Assert.Contains("CompleteText \"Level complete! Stars: 1 Score: 100\"", Game.Screen);
		Assert.Contains("Score \"100\"", Game.Screen);
		Assert.Equal(1, GameManager.GetLevelStarCount(1, 0));
		Assert.Equal(100, GameManager.GetLevelHighScore(1, 0));
		Assert.Equal(2, GameManager.levelUnlockedValue);

		Game.Do("tap Next");
		Assert.Equal(2, Game.Count("Ninja(Clone)"));
		// Restart rebuilds the level rather than adding to it, so there are still two ninjas.
		Game.Do("tap Restart");
		Assert.Equal(2, Game.Count("Ninja(Clone)"));
		// Back in the list, level 1 shows its star and level 3 stays off, since only level 2 was
		// unlocked.
		Game.Do("tap Menu");
		Assert.Contains("Level1 \"1*\" | Level2 \"2\" | Level3 \"3\" (off)", Game.Screen);
	}

	/// <summary>
	/// One frame after adding 500 the shown score is only partway up; by half a second it has
	/// reached 500.
	/// </summary>
	[Fact]
	public void TheScoreCountsUpToTheRealScore()
	{
		Game.Start();
		Game.Level(1, 1);
		ScoreManager.AddToScore(500);
		Host.Frame();
		int shown = int.Parse(Game.Get<SpriteText>("Score").Text);
		Assert.InRange(shown, 1, 499);
		Game.Do("wait 0.5");
		Assert.Equal("500", Game.Get<SpriteText>("Score").Text);
	}

	/// <summary>
	/// Each Hint tap spends one and marks the level's hint, which survives a restart. From 2 left,
	/// two taps spend the rest and the third opens the Store over the HUD.
	/// </summary>
	[Fact]
	public void HintsSpendOneShowTheArrowsAndOpenTheStoreWhenNoneAreLeft()
	{
		Game.Start();
		Game.Level(1, 1);
		Game.Do("tap Hint");
		Assert.Equal(2, GameManager.GetHintCount());
		Assert.True(GameManager.GetLevelHint(1, 0));
		Assert.Contains("Number \"1\"", Game.Screen);
		Game.Do("tap Restart");
		Assert.Contains("Number \"1\"", Game.Screen);

		Game.Do("tap Hint", "tap Hint", "tap Hint");
		Assert.Contains("panels: InGameHUD, Store", Game.Screen);
		Game.Do("tap StoreBack");
		Assert.Contains("panels: InGameHUD\n", Game.Screen.Replace("\r", ""));
	}

	/// <summary>
	/// Escape only pauses, so a second Escape stays at time scale 0; the Pause button toggles,
	/// resuming with swipes on and pausing again with them off.
	/// </summary>
	[Fact]
	public void EscapeOrThePauseButtonPausesAndThePauseButtonResumes()
	{
		Game.Start();
		Game.Level(1, 1);
		Game.Do("key Escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("PausedText", Game.Screen);
		Game.Do("key Escape");
		Assert.Equal(0f, Time.timeScale);
		Game.Do("tap Pause");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(NinjaManager.swipeActive);
		Game.Do("tap Pause");
		Assert.False(NinjaManager.swipeActive);
	}

	/// <summary>
	/// With 3 hints Unlock all does nothing, and an unpaid purchase changes neither the count nor
	/// the label. Writing 25 hints into the save and restarting on the same data lets Unlock all
	/// spend 20, leaving 5 and opening levels up to 60 in chapter 3.
	/// </summary>
	[Fact]
	public void TheStoreSpendsTwentyHintsToUnlockAllAndBuysNothingUnpaid()
	{
		Game.Start();
		Game.Do("tap StoreButton", "tap UnlockAll");
		Assert.False(GameManager.unlockLevelsCheat);
		Game.Do("tap Buy10Hints");
		Assert.Contains("HintCount \"Hints: 3\"", Game.Screen);
		Assert.Contains("Buy10Hints \"Buy 10 hints\"", Game.Screen);

		GRSavableInt hints = GRSavableInt.Get(GameManager.defaultUser, "hintcount");
		hints.Value = 25;
		hints.Save("hintcount");
		GameManager.defaultUser.Save();
		Game.Start(keepData: true);
		Game.Do("tap StoreButton", "tap UnlockAll");
		Assert.Equal(5, GameManager.GetHintCount());
		Assert.Contains("UnlockAll \"Unlock all levels: 20 hints\" (off)", Game.Screen);
		Game.Do("key Escape", "tap Play", "tap Chapter3");
		// No "(off)" follows Level60, so it is enabled.
		Assert.Contains("Level60 \"60\" |", Game.Screen);

		// With IAP disabled, the buy button is gone one frame later.
		StoreManager.instance.DisableIAP();
		Host.Frame();
		Assert.Null(Host.Find("Buy10Hints"));
	}

	/// <summary>
	/// The paid flag is static, so finally clears it even if the tap throws; the 3 starting hints
	/// plus 10 give 13, which a restart reads back.
	/// </summary>
	[Fact]
	public void BuyingTenHintsPaidAddsThemShowsThemAndSavesThem()
	{
		Game.Start();
		Prime31.IAP.paid = true;
		try { Game.Do("tap StoreButton", "tap Buy10Hints"); }
		finally { Prime31.IAP.paid = false; }
		Assert.Contains("HintCount \"Hints: 13\"", Game.Screen);
		Game.Start(keepData: true);
		Assert.Equal(13, GameManager.GetHintCount());
	}

	/// <summary>
	/// Turning sound off stops music and button sounds and stores psndfx 0; the toggle state 1 is
	/// restored on restart, and turning sound on plays both again.
	/// </summary>
	[Fact]
	public void TheSoundToggleIsStoredAndStopsMusicAndEffects()
	{
		Game.Start();
		Game.Do("tap Sound");
		Assert.False(Game.Get<AudioSource>("GameManager").isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("psndfx"));
		Game.Do("tap StoreButton");
		Assert.False(Game.Get<AudioSource>("ButtonSound").isPlaying);

		Game.Start(keepData: true);
		Assert.Equal(1, Game.Get<UIStateToggleBtn>("Sound").StateNum);
		Game.Do("tap Sound");
		Assert.True(Game.Get<AudioSource>("GameManager").isPlaying);
		Assert.True(Game.Get<AudioSource>("ButtonSound").isPlaying);
	}

	/// <summary>
	/// From level select, two Escapes step back through chapter select to the main menu; Escape
	/// also closes the Store.
	/// </summary>
	[Fact]
	public void BackButtonsAndEscapeReturnThroughTheMenus()
	{
		Game.Start();
		Game.Do("tap Play", "tap Chapter1", "tap LevelBack");
		Assert.Contains("panels: ChapterSelect", Game.Screen);
		Game.Do("tap ChapterBack");
		Assert.Contains("panels: MainMenu", Game.Screen);
		Game.Do("tap Play", "tap Chapter1", "key Escape", "key Escape");
		Assert.Contains("panels: MainMenu", Game.Screen);
		Game.Do("tap StoreButton", "key Escape");
		Assert.Contains("panels: MainMenu", Game.Screen);
	}

	/// <summary>
	/// Quitting ends the Flurry session and writes defaultData into the run's data folder.
	/// </summary>
	[Fact]
	public void MoreGamesOpensThePageAndQuitSavesAndEnds()
	{
		Game.Start();
		Game.Do("tap MoreGames");
		Assert.Contains(Host.Log, l => l.StartsWith("OpenURL http://market.android.com"));
		Assert.Contains("Flurry event: MoreGames Pressed", Host.Log);
		Game.Do("tap Quit");
		Assert.True(Host.HasQuit);
		Assert.Contains("Flurry session ended", Host.Log);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Game.Data, "defaultData")));
	}

	/// <summary>
	/// A pause writes defaultUser without the plain key name chpscore, as keys are stored hashed; a
	/// restart on the same data reads back the chapter score, the hint and the unlocked level.
	/// </summary>
	[Fact]
	public void ProgressIsKeptInTheSaveFileOnPause()
	{
		Game.Start();
		GameManager.SetChapterHighScore(1, 900);
		GameManager.SetLevelHint(1, 3, true);
		GameManager.UnlockNextLevelUnlockNumber(1, 0);
		Game.Do("pause");
		string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(Game.Data, "defaultUser"));
		Assert.DoesNotContain("chpscore", saved);

		Game.Start(keepData: true);
		Assert.Equal(900, GameManager.GetChapterHighScore(1));
		Assert.True(GameManager.GetLevelHint(1, 3));
		Game.Do("tap Play", "tap Chapter1");
		Assert.Equal(2, GameManager.levelUnlockedValue);
	}

	/// <summary>
	/// At 2048 pixels and 264 dpi the screen is about 7.8 inches wide, so the tablet banner unit is
	/// used. The back key closes the ad, and no interstitial is available until one is cached.
	/// </summary>
	[Fact]
	public void AdsStartShowBannersAndCloseOnBack()
	{
		Game.Start(2048, 1536, 264f);
		Assert.Contains("banner created: MOPUB_TABLET_BANNER_AD_UNIT_ID", Host.Log);
		Assert.Contains("Heyzap started", Host.Log);
		Game.Do("key Escape");
		Assert.Contains("ad closed", Host.Log);
		Assert.False(HZInterstitialAd.isAvailable("default"));
		AdController.CacheInterstitialAd("default");
		AdController.ShowInterstitialAd("Level");
		Assert.Contains("interstitial shown: Level", Host.Log);
		AdController.ShowBannerAd(false);
		Assert.Equal("banner hidden", Host.Log.Last());
		Assert.Contains("Product list received", Host.Log);
		Assert.Contains("Flurry session started", Host.Log);
	}
}
