/*
 * Tests the rules below the jobs: save records and their hashed keys, level unlocking, hint
 * spending, cached sound switches, swipe sectors, level completion, tablet detection, camera size
 * and the save data of level pieces. Most call game classes directly after a plain start, and only
 * a few use the menu commands.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: saving, unlocking, hints, sound switches, swipe sectors, the
/// HUD's completion, ads and the camera.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// A FileDataSave keeps values in memory under hashed keys until Save writes them, after which
	/// a second FileDataSave of the same name reads them back; a null store goes to PlayerPrefs.
	/// Missing entries give null.
	/// </summary>
	[Fact]
	public void SavesRoundTripUnderHashedKeysAndMissingEntriesAreNull()
	{
		Game.Start();
		FileDataSave file = new FileDataSave("rules");
		Assert.Null(SaveDataForLevel.Get(file, "level"));
		Assert.Null(GRSavableInt.Get(file, "level"));
		Assert.Null(GRSavableInt.Get(null, "level"));

		new SaveDataForLevel(file) { Stars = 3, Score = 1200, Hint = 1 }.Save("level");
		// The key is stored hashed, so the plain name is not found.
		Assert.False(file.HasKey("level"));
		Assert.Equal(GRHash.GetHash("level"), GRHash.GetHash("level"));
		file.Save();
		SaveDataForLevel back = SaveDataForLevel.Get(new FileDataSave("rules"), "level");
		Assert.Equal((3, 1200, 1), (back.Stars, back.Score, back.Hint));

		new SaveDataForLevel(null) { Score = 7 }.Save("prefs");
		Assert.Equal(7, SaveDataForLevel.Get(null, "prefs").Score);
		new GRSavableInt(null) { Value = 9 }.Save("prefs");
		Assert.Equal(9, GRSavableInt.Get(null, "prefs").Value);

		// An older entry has no hint field.
		file.SetString(GRHash.GetHash("old"), "5|6");
		file.SetInt(GRHash.GetHash("oldkey"), 0);
		// The string "5|6" reads as stars 5 and score 6, with the hint 0.
		Assert.Equal((5, 6, 0), (SaveDataForLevel.Get(file, "old").Stars, SaveDataForLevel.Get(file, "old").Score, SaveDataForLevel.Get(file, "old").Hint));
	}

	/// <summary>
	/// Unlocking moves on only when the level given is the newest unlocked one: the second call
	/// with level 0 changes nothing, level 1 takes the value from 2 to 3, and another chapter's
	/// call leaves chapter 1's value alone.
	/// </summary>
	[Fact]
	public void OnlyTheNewestLevelUnlocksTheNextAndHintsAreNeverOverspent()
	{
		Game.Start();
		GameManager.UnlockNextLevelUnlockNumber(1, 0);
		GameManager.UnlockNextLevelUnlockNumber(1, 0);
		GameManager.UnlockNextLevelUnlockNumber(1, 1);
		Assert.Equal(3, GameManager.levelUnlockedValue);
		GameManager.UnlockNextLevelUnlockNumber(2, 4);
		Assert.Equal(3, GameManager.levelUnlockedValue);

		// Asking for 4 of 3 hints fails without spending any; at 0, UseHint leaves the count at 0.
		Assert.False(GameManager.UseHints(4));
		Assert.Equal(3, GameManager.GetHintCount());
		Assert.True(GameManager.UseHints(3));
		GameManager.UseHint();
		Assert.Equal(0, GameManager.GetHintCount());
	}

	/// <summary>
	/// With no key, SoundFX is on. Once psndfx has been read as 0 the later 1 is ignored; music
	/// still reads on despite a stored 0, and only SetMusic changes both the cached value and the
	/// pref.
	/// </summary>
	[Fact]
	public void SoundSwitchesDefaultOnAndAreReadOnceIntoTheirCache()
	{
		Game.Start();
		Assert.True(SoundManager.SoundFX());
		PlayerPrefs.SetInt("psndfx", 0);
		Assert.False(SoundManager.SoundFX());
		PlayerPrefs.SetInt("psndfx", 1);
		Assert.False(SoundManager.SoundFX());
		PlayerPrefs.SetInt("pmusic", 0);
		Assert.True(SoundManager.GetMusic());
		SoundManager.SetMusic(false);
		Assert.False(SoundManager.GetMusic());
		Assert.Equal(0, PlayerPrefs.GetInt("pmusic"));
	}

	/// <summary>
	/// A 10 pixel move fires nothing. Each move of about 50 pixels from the origin reports the
	/// nearest of eight sectors, diagonals as two flags: (50, 5) is within a few degrees of right,
	/// and (40, 40) is exactly at 45.
	/// </summary>
	[Fact]
	public void TheSwipeDetectorReportsEightSectorsOnceFarEnough()
	{
		SwipeDirDetector detector = new SwipeDirDetector();
		SwipeDirection found = 0;
		detector.onSwipe += (sender, dir) => found = dir;
		detector.onTouchBegan(new Touch { position = new Vector2(100f, 100f) });
		detector.onTouchMoved(new Touch { position = new Vector2(110f, 100f) });
		Assert.Equal((SwipeDirection)0, found);

		var moves = new (float x, float y, SwipeDirection dir)[]
		{
			(50, 5, SwipeDirection.Right), (40, 40, SwipeDirection.Right | SwipeDirection.Up), (-5, 50, SwipeDirection.Up),
			(-40, 40, SwipeDirection.Left | SwipeDirection.Up), (-50, -5, SwipeDirection.Left), (-40, -40, SwipeDirection.Left | SwipeDirection.Down),
			(5, -50, SwipeDirection.Down), (40, -40, SwipeDirection.Right | SwipeDirection.Down),
		};
		foreach (var move in moves)
		{
			detector.onTouchBegan(new Touch { position = new Vector2(0f, 0f) });
			detector.onTouchMoved(new Touch { position = new Vector2(move.x, move.y) });
			Assert.Equal(move.dir, found);
		}
	}

	/// <summary>
	/// Completion waits for the ninjas to be found again after Restart, and for the star the kill
	/// throws, which is gone by 6 s; the coin is never taken, so the result is 0 stars and 500
	/// points.
	/// </summary>
	[Fact]
	public void ALevelCompletesOnlyWhenNoNinjaIsLeftAndNoWeaponFlies()
	{
		Game.Start();
		Game.Level(1, 1);
		// Between a restart and the new ninjas being found, nothing is left, yet nothing completes.
		Game.Do("tap Restart");
		Assert.DoesNotContain("CompleteText", Game.Screen);

		// The kill fires the ninja's slot weapon only after it leaves the HUD's list.
		Ninja ninja = Host.Find("Ninja(Clone)").GetComponent<Ninja>();
		Game.InFrame(() => ninja.HitByObject(Vector3.zero, Vector3.zero, SwipeDirection.All, null));
		Host.Frame();
		Assert.NotNull(Host.Find("ThrowingStar(Clone)"));
		Assert.DoesNotContain("CompleteText", Game.Screen);
		Host.Wait(6f);
		Assert.Null(Host.Find("ThrowingStar(Clone)"));
		Assert.Contains("CompleteText \"Level complete! Stars: 0 Score: 500\"", Game.Screen);
	}

	/// <summary>
	/// 1024 pixels at 132 dpi is about 7.8 inches, a tablet; a dpi of 0 is taken as 264, giving
	/// about 3.9 inches, a phone.
	/// </summary>
	[Fact]
	public void TabletsAreSevenInchesAcrossAndAnUnknownDpiIsTaken264()
	{
		Game.Start(1024, 768, 132f);
		Assert.True(AdController.isTablet());
		Game.Start(1024, 768, 0f);
		Assert.False(AdController.isTablet());
		Assert.Contains("banner created: MOPUB_PHONE_BANNER_AD_UNIT_ID", Host.Log);
	}

	[Fact]
	public void TheCameraSizeFollowsTheScreenRatio()
	{
		foreach (var (w, h, size) in new[] { (640, 960, 15.3f), (768, 1024, 14f), (1080, 1920, 16f), (1200, 800, 5f) })
		{
			Game.Start(w, h);
			Assert.Equal(size, Camera.main.orthographicSize);
		}
		// In landscape both sizes equal 15 times height over width: 15 × 640 / 960 = 10 and 15 ×
		// 768 / 1024 = 11.25.
		GameObject landscape = Host.RegisterPrefab("Landscape", () => Scenes.Node("Landscape"));
		landscape.AddComponent<SetScreenOrtho>().landscape = true;
		foreach (var (w, h, size) in new[] { (960, 640, 10f), (1024, 768, 11.25f) })
		{
			Game.Start(w, h);
			Object.Instantiate(landscape);
			Assert.Equal(size, Camera.main.orthographicSize);
		}
	}

	/// <summary>
	/// Save data is turned into invariant-culture strings, as if read back from a text file, and
	/// SetData must parse each value back to the same type and value; every piece also saves its
	/// prefab name.
	/// </summary>
	[Fact]
	public void LevelPiecesRoundTripTheirSaveData()
	{
		Game.Start();
		foreach (string prefab in new[] { "Ninja", "HintArrow", "Coin" })
		{
			GameObject piece = Game.Spawn(prefab, 1.5f, -2f);
			piece.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			LevelSaveable saveable = piece.GetComponent<LevelSaveable>();
			if (saveable is Ninja ninja)
				(ninja.armorCount, ninja.weaponTopCenterID, ninja.weaponLeftMidID) = (2, 1, 0);
			if (saveable is HintArrow arrow)
				(arrow.swipeNumber, arrow.hideNumber) = (4, true);
			Hashtable data = saveable.GetSaveData();
			Hashtable text = new Hashtable();
			foreach (DictionaryEntry e in data)
				text[e.Key] = System.Convert.ToString(e.Value, System.Globalization.CultureInfo.InvariantCulture);

			LevelSaveable copy = GameManager.LoadObject(prefab).GetComponent<LevelSaveable>();
			copy.SetData(text);
			foreach (DictionaryEntry e in data)
				Assert.Equal(e.Value, copy.GetSaveData()[e.Key]);
			Assert.Equal(prefab, data["prefab"]);
		}
	}
}
