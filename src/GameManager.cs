/*
 * Runs the game's menu flow and saved progress as a singleton. Awake opens the shared defaultUser
 * save, seeds the hint and unlock records, and GoToMenu switches exactly one panel on. The static
 * LoadLevel path clears level objects, builds a level from a JSON resource and enters the in-game
 * HUD. Static helpers read and write per-level stars, scores and hint flags, per-chapter scores,
 * the hint count and the unlock flag, all through defaultUser, so they depend on Awake having run
 * first. Update routes Escape to the back action of the current menu.
 */
using UnityEngine;
using System.Collections;
using System.Linq;


public class GameManager : MonoBehaviour 
{
	public enum MenuType
	{
		MAIN,
		CHAPTER_SELECT,
		LEVEL_SELECT,
		INGAME_HUD,
		STORE
	}
	
	/// <summary>
	/// Set by the first GameManager to wake; later ones leave it unchanged. Static methods reach
	/// the panels and the button sound through it.
	/// </summary>
	public static GameManager instance;
	public static int loadedChapterNumber;
	/// <summary>
	/// Holds -1 until LoadLevel first stores an index; ReloadLevel and NextLevel work from the
	/// value kept here.
	/// </summary>
	public static int loadedLevelIndex = -1;

	public GameObject buttonSound;
	
	public MenuPanel mainMenuPanel;
	public MenuPanel chapterSelectPanel;
	public MenuPanel levelSelectPanel;
	public MenuPanel ingameHUDPanel;

	public MenuPanel storePanel;
	
	/// <summary>
	/// Save store behind every savable record in this class. It is written out on quit, on pause,
	/// and after AddHints or UnlockLevels.
	/// </summary>
	public static FileDataSave defaultUser;

  
  public UIStateToggleBtn soundToggle;

	// chapter unlock
	public static int levelUnlockedValue;
	/// <summary>
	/// Number of chapters, out of three, whose unlocked-level count has reached 60.
	/// GotoChapterSelectPage recomputes it.
	/// </summary>
	public static int chapterUnlockValue;

	/// <summary>
	/// True once the stored unlock record is nonzero. The store's unlock button is always updated
	/// with its negation.
	/// </summary>
	public static bool unlockLevelsCheat;

	/// <summary>
	/// Last menu passed to GoToMenu; Escape handling and ChapterSelectBack branch on it. Showing
	/// the store from in-game leaves it unchanged.
	/// </summary>
	private MenuType currentMenu;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}

		// Must come before the record lookups below, which all read through defaultUser.
		defaultUser = new FileDataSave("defaultUser");
		// A missing hint record is created with 3 hints and saved, so later reads find it.
		hintCount = GRSavableInt.Get(defaultUser, Prefs.USERPREF_HINTCOUNT);
		//Hintcount
		if(hintCount == null)
		{
			hintCount = new GRSavableInt(defaultUser);
			hintCount.Value = 3;
			hintCount.Save(Prefs.USERPREF_HINTCOUNT);
		}

		// A missing unlock record is seeded with 0, which leaves levels locked.
		unlockLevels = GRSavableInt.Get(defaultUser, Prefs.USERPREF_UNLOCKLEVELS);

		//Level unlock
		if(unlockLevels == null)
		{
			unlockLevels = new GRSavableInt(defaultUser);
			unlockLevels.Value = 0;
			unlockLevels.Save(Prefs.USERPREF_UNLOCKLEVELS);
		}

		if (unlockLevels.Value != 0)
			unlockLevelsCheat = true;

		
		// Starting at MAIN also clears any leftover level objects, because loadAdditive defaults
		// to false.
		GoToMenu(MenuType.MAIN);
	}

	
	/// <summary>
	/// These are static so the static hint and unlock methods can use them; they stay null until
	/// Awake has run.
	/// </summary>
	private static GRSavableInt unlockLevels;
	private static GRSavableInt hintCount;

	public static bool fromInGame;

	void OnDestroy()
	{
		// Drops the hint record together with this object, so hint methods called afterward have
		// no record to read.
		hintCount = null;
	}

	/// <summary>
	/// Runs as a coroutine. It sets the sound toggle, starts music and shows the banner, then shows
	/// a startup interstitial after one second.
	/// </summary>
	IEnumerator Start () 
	{
    // Toggle state 0 stands for sound on and 1 for sound off, the same mapping ToggleSound reads.
    if(SoundManager.SoundFX())
    {
      soundToggle.SetToggleState(0);
    }
    else
    {
      soundToggle.SetToggleState(1);
    }

		
		SoundManager.PlayMusic(gameObject);

		AdController.ShowBannerAd(true);
		yield return new WaitForSeconds(1.0f);
		AdController.ShowInterstitialAd("StartUp");
    
    yield return 0;
	}

	void OnApplicationQuit()
	{
		if (defaultUser != null)
			defaultUser.Save();
	}

	/// <summary>
	/// Saves only when the app is being paused, not when it resumes.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (defaultUser != null)
			if (pause)
				defaultUser.Save();
	}

	/// <summary>
	/// Shows the store over the in-game HUD without calling GoToMenu, so currentMenu stays
	/// INGAME_HUD. ChapterSelectBack uses that pair to close the store again.
	/// </summary>
	public static void ShowStoreFromIngame(bool on)
	{
		instance.storePanel.EnablePanel(on);

		StoreManager.instance.UpdateUnlockButton(!unlockLevelsCheat);
	}


	///<summary>
	/// Goes to the given menu and handles all the setup / cleanup for the specified menu
	/// The current level will be cleared if the menu is not for in game.
	/// </summary>
	/// <param name="menu">Menu.</param>
	public void GoToMenu(MenuType menu, bool loadAdditive = false)
	{
		// LoadLevel passes true to skip this step; otherwise the level it has just built would be
		// destroyed here.
		if(!loadAdditive)
			ClearLevel();

		// Each panel is enabled only when its type matches, so exactly one panel is left on.
		this.mainMenuPanel.EnablePanel(menu == MenuType.MAIN);
		this.chapterSelectPanel.EnablePanel(menu == MenuType.CHAPTER_SELECT);
		this.levelSelectPanel.EnablePanel(menu == MenuType.LEVEL_SELECT);
		this.ingameHUDPanel.EnablePanel(menu == MenuType.INGAME_HUD);
		this.storePanel.EnablePanel(menu == MenuType.STORE);

		// reset the sound on exit from an ingame level
		if (menu != MenuType.INGAME_HUD)
			SoundManager.PlayMusic(this.gameObject);

		// level select stuff
		if (menu == MenuType.LEVEL_SELECT)
		{
			// This needs to be done to make sure that the button positions are set before finishing start up
			StartCoroutine(AndroidFixHack());
			// The coroutine's first step yields at once and the rest runs a frame later. So
			// SetupButtons reaches the panel first, and the coroutine then reactivates the panel
			// and broadcasts its own message.
			this.levelSelectPanel.BroadcastMessage("SetupButtons");
		}
		if (menu == MenuType.CHAPTER_SELECT)
		{
			this.chapterSelectPanel.BroadcastMessage("SetupButtons");
		}

		// store stuff
		if (menu == MenuType.STORE)
		{
			// Passes true while levels are still locked.
			StoreManager.instance.UpdateUnlockButton(!unlockLevelsCheat);
		}
		
		// save the current menu
		this.currentMenu = menu;
	}


	/// <summary>
	/// Waits one frame, then activates the level select panel and all its children. It then sends
	/// AndroidFixHack to them, with no error if nothing receives it.
	/// </summary>
	public IEnumerator AndroidFixHack ()
	{	
		yield return 1;
		levelSelectPanel.gameObject.SetActiveRecursively(true);
		levelSelectPanel.BroadcastMessage("AndroidFixHack", SendMessageOptions.DontRequireReceiver);
	}
	
	///<summary>
	///Loads the given level
	///</summary>
	///<param name="index">Level index.</param>
	public static void LoadLevel (int index)
	{
		// load the level 
		SoundManager.PauseMusic(instance.gameObject);

		// Stored before the load so that ReloadLevel and NextLevel can work from it.
		loadedLevelIndex = index;

		// Builds the resource path. For example, chapter 2 gives "Levels2/" followed by the name
		// LevelOrder returns for that chapter and index.
		string levelToLoad = "Levels" + loadedChapterNumber + "/" + LevelOrder.GetLevelName(loadedChapterNumber, index);


		// Clears once here, so LoadJSON is passed true and does not clear the same objects again.
		GameManager.ClearLevel();
		LoadJSON(levelToLoad, true, loadedChapterNumber);

		// go to the ingame menu
		instance.GoToMenu(MenuType.INGAME_HUD, true);

		// start the game
		InGameHUD.StartGame();
		
		// Set only after the HUD has started the game.
		fromInGame = true;
	}

	public static void ReloadLevel ()
	{
		LoadLevel(loadedLevelIndex);
	}
	
	/// <summary>
	/// Moves to the next index in the same chapter and loads it through the normal LoadLevel path.
	/// </summary>
	public static void NextLevel ()
	{	
		// load the next level
		loadedLevelIndex++;
		ReloadLevel();
	}
	
	private static void LoadJSON (string filename, bool loadAdditive, int chapterNumber)
	{
		if(!loadAdditive)
			ClearLevel();

		// Loads the level text as a TextAsset from Resources and hands it to
		// Level.LoadLevelFromJSON.
		TextAsset levelJSON = (TextAsset)Resources.Load(filename, typeof(TextAsset));
		Level.LoadLevelFromJSON(levelJSON.text, true, chapterNumber);
	}
	
	private static void ClearLevel ()
	{
		// Finds every active LevelSaveable, calls OnClean on it, then destroys its whole
		// GameObject.
		LevelSaveable[] lss = FindObjectsOfType(typeof(LevelSaveable)) as LevelSaveable[];
		foreach(LevelSaveable ls in lss)
		{
			ls.OnClean();
			Destroy(ls.gameObject);
		}
	}

	public static GameObject LoadObject(string filename)
	{
		// On small screens the prefab comes from a "small/" subfolder, so "Foo" becomes
		// "small/Foo".
		if(Utils.IsSmallScreen())
			filename = "small/" + filename;

		return Instantiate(Resources.Load(filename)) as GameObject;
	}
	
	#region Menu Events
	public void PlayPressed ()
	{
		PlayButtonPress();
		GotoChapterSelectPage();
	}

	public void ChapterSelectBack()
	{
		PlayButtonPress();

		// This pair only arises after ShowStoreFromIngame, which opens the store without changing
		// currentMenu. In that case back closes the store instead of leaving the level.
		if(currentMenu == MenuType.INGAME_HUD && storePanel.gameObject.active)
			InGameHUD.ShowInGameStore(false);
		else
			GoToMenu(MenuType.MAIN);
	}
	
	public void Chapter1Pressed()
	{
		PlayButtonPress();
		SetChapterLevelSelect(1);
	}
	
	public void Chapter2Pressed()
	{
		PlayButtonPress();
		SetChapterLevelSelect(2);
		
	}
	
	public void Chapter3Pressed()
	{
		PlayButtonPress();
		SetChapterLevelSelect(3);
	}
	
	public void QuitPressed ()
	{
		PlayButtonPress();
		Application.Quit();
	}

	public void StorePressed()
	{
		PlayButtonPress();
		GoToMenu(MenuType.STORE);
	}

	public void GotoChapterSelectPage ()
	{
		// Counts how many of chapters 1 to 3 have an unlocked-level value of 60 or more. For
		// example, values 60, 12 and 1 give 1.
		chapterUnlockValue = 0;
		
		//IS next chapter free 1
		int value = GetLevelUnlockNumber("1").Value;
		if(value >= 60)
		{
			chapterUnlockValue++;
		}

		//IS next chapter free 2
		value = GetLevelUnlockNumber("2").Value;
		if(value >= 60)
		{
			chapterUnlockValue++;
		}

		//IS next chapter free 3
		value = GetLevelUnlockNumber("3").Value;
		if(value >= 60)
		{
			chapterUnlockValue++;
		}
		
		GoToMenu (MenuType.CHAPTER_SELECT);
	}
	
	
	private void SetChapterLevelSelect(int chapterNumber)
	{
		loadedChapterNumber = chapterNumber;
		
		GRSavableInt iValue = GetLevelUnlockNumber(loadedChapterNumber.ToString());

		//Hack fix
		if(loadedChapterNumber == 1 && iValue.Value == 0)
		{
			// Raises a stored 0 to 1 for chapter 1 so its first level is open. This change is made
			// in memory only and is not saved here.
			iValue.Value = 1;
		}

		levelUnlockedValue = iValue.Value;
		GoToMenu (MenuType.LEVEL_SELECT);
	}

	private static GRSavableInt GetLevelUnlockNumber(string chapterNumber)
	{
		// The key is the unlocked-levels prefix plus the chapter number. A missing record is
		// created as 1 and saved, so callers never receive null.
		GRSavableInt levelValue = GRSavableInt.Get(defaultUser, Prefs.USERPREF_CHAPTERUNLOCKEDLEVELS+ chapterNumber);
		
		
		//Hack fix
		if(levelValue == null)
		{
			levelValue = new GRSavableInt(defaultUser);
			levelValue.Value = 1;
			
			levelValue.Save(Prefs.USERPREF_CHAPTERUNLOCKEDLEVELS+ chapterNumber);
		}
		return levelValue;
	}

	public static void UnlockNextLevelUnlockNumber(int chapterNumber, int thisLevel)
	{
		GRSavableInt iValue = GetLevelUnlockNumber(chapterNumber.ToString());
		
		// Advances only when the finished level is the newest unlocked one. With a stored 4,
		// finishing level 3 saves 5, while replaying level 1 changes nothing.
		if(thisLevel +1 == iValue.Value)
		{
			iValue.Value = iValue.Value + 1;
			iValue.Save(Prefs.USERPREF_CHAPTERUNLOCKEDLEVELS + chapterNumber.ToString());

			levelUnlockedValue = iValue.Value;
		}
	}
	
	public void LevelSelectBack ()
	{
		PlayButtonPress();
		GoToMenu(MenuType.CHAPTER_SELECT);
	}
	
	public void LevelSelected (int levelSelected)
	{
		// Loads into the chapter chosen earlier by SetChapterLevelSelect.
		GameManager.LoadLevel(levelSelected);
	}

	public void MoreGamesPressed()
	{
		PlayButtonPress();
		// Opens a store page in the browser and logs an analytics event.
		Application.OpenURL("http://market.android.com/developer?pub=TelriNex");

		Prime31.FlurryAnalytics.logEvent("MoreGames Pressed");
	}

	public void GetDeluxeVersion()
	{
	}
	
	public void ToggleSound ()
	{
		// State 0 turns effects and music on, and plays the click only after effects are enabled.
		// Any other state stops the music before turning both off.
		if(this.soundToggle.StateNum == 0) 
		{
			// enable sound
			SoundManager.SetSoundFX(true);
			SoundManager.SetMusic(true);
			
			SoundManager.PlayMusic(this.gameObject);
			PlayButtonPress();
		}
		else
		{
			// disable sound
			SoundManager.StopMusic(this.gameObject);
			SoundManager.SetSoundFX(false);
			SoundManager.SetMusic(false);
			
		}
	}

	#endregion
	
	#region GameState Events
	
	/// <summary>
	/// Gets the star count for the given level.
	/// </summary>
	/// <returns>The current level star count.</returns> 
	/// <param name="chapter">Chapter of the level.</param>
	/// <param name="levelNumber">Level to get the star count of.</param>
	public static int GetLevelStarCount(int chapter, int levelNumber)
	{
		// Per-level record key is the prefix, the chapter, "_l" and the level number; chapter 2
		// level 5 gives prefix + "2_l5". Stars, score and the hint flag share this one record.
		string scoreString = Prefs.USERPREF_LEVELSCOREPREFIX+ chapter +"_l" +levelNumber;
		
		SaveDataForLevel saveData = SaveDataForLevel.Get(defaultUser, scoreString);

		// A level with no record reports 0 stars.
		if(saveData == null)
			return 0;

		return saveData.Stars;
	}

	public static void SetLevelStarCount(int chapter, int levelNumber, int stars)
	{
		string scoreString = Prefs.USERPREF_LEVELSCOREPREFIX+ chapter +"_l" +levelNumber;
		
		// Reuses the existing record so its score and hint flag survive; only the stars are
		// overwritten.
		SaveDataForLevel saveData = SaveDataForLevel.Get(defaultUser, scoreString);

		if(saveData == null)
			saveData = new SaveDataForLevel(defaultUser);
		
		saveData.Stars = stars;

		saveData.Save(scoreString);
	}
	/// <summary>
	/// Gets the score for the given level.
	/// </summary>
	/// <returns>The current level high score.</returns>
	/// <param name="chapter">Chapter of the level.</param>
	/// <param name="levelNumber">Level to get the high score of.</param>
	public static int GetLevelHighScore(int chapter, int levelNumber)
	{
		string scoreString = Prefs.USERPREF_LEVELSCOREPREFIX+ chapter +"_l" +levelNumber;

		SaveDataForLevel saveData = SaveDataForLevel.Get(defaultUser, scoreString);

		if(saveData == null)
			return 0;


		
		return saveData.Score;
	}
	
	public static void SetLevelHighScore(int chapter, int levelNumber, int score)
	{
		string scoreString = Prefs.USERPREF_LEVELSCOREPREFIX+ chapter +"_l" +levelNumber;


		// Loading first keeps the stars and hint flag stored in the same record.
		SaveDataForLevel saveData = SaveDataForLevel.Get(defaultUser, scoreString);

		if(saveData == null)
			saveData = new SaveDataForLevel(defaultUser);

		saveData.Score = score;

		saveData.Save(scoreString);
	}



	public static int GetChapterHighScore(int chapter)
	{
		// Chapter scores use their own prefix followed by the chapter number alone.
		SaveDataForLevel saveData = SaveDataForLevel.Get(defaultUser, Prefs.USERPREF_CHAPTERSCOREPREFIX+ chapter);
		
		if(saveData == null)
			return 0;
		
		
		
		return saveData.Score;
	}
	
	public static void SetChapterHighScore(int chapter, int score)
	{
		string chScoreString = Prefs.USERPREF_CHAPTERSCOREPREFIX+ chapter;
		
		
		SaveDataForLevel saveData = SaveDataForLevel.Get(defaultUser, chScoreString);
		
		if(saveData == null)
			saveData = new SaveDataForLevel(defaultUser);
		
		saveData.Score = score;
		
		saveData.Save(chScoreString);
	}
	
	public static bool GetLevelHint(int chapter, int levelNumber)
	{
		SaveDataForLevel saveData = SaveDataForLevel.Get(defaultUser, Prefs.USERPREF_LEVELSCOREPREFIX+ chapter +"_l" +levelNumber);
		
		if(saveData == null)
			return false;

		// Any nonzero stored value reads as the hint being on.
		return saveData.Hint != 0;

	}


	public static void SetLevelHint(int chapter, int levelNumber, bool hintOn)
	{
				
		string scoreString = Prefs.USERPREF_LEVELSCOREPREFIX+ chapter +"_l" +levelNumber;
		
		SaveDataForLevel saveData = SaveDataForLevel.Get(defaultUser, scoreString);
		
		if(saveData == null)
			saveData = new SaveDataForLevel(defaultUser);
		
		// Stored as 1 or 0, to match the nonzero test in GetLevelHint.
		saveData.Hint = hintOn ? 1 : 0;
		
		saveData.Save(scoreString);
	}

	public static int GetHintCount()
	{
		return hintCount.Value;
	}
	
	public static void UseHint()
	{
		// A zero count is left as it is, so this call never takes the count below 0.
		if(hintCount.Value > 0)
		{
			hintCount.Value--;
			hintCount.Save(Prefs.USERPREF_HINTCOUNT);
		}
	}

	public static bool UseHints(int hints)
	{
		// All or nothing: with 2 hints left, UseHints(3) returns false and keeps 2, while
		// UseHints(2) leaves 0 and returns true.
		if(hintCount.Value >= hints)
		{
			hintCount.Value -= hints;
			hintCount.Save(Prefs.USERPREF_HINTCOUNT);
			return true;
		}


		return false;
	}
	
	public static void AddHints(int count)
	{
		// Saves the record and refreshes the store text, then writes out defaultUser so the new
		// count is stored at once.
		hintCount.Value += count;
		hintCount.Save(Prefs.USERPREF_HINTCOUNT);

		StoreManager.instance.SetText();

		if (defaultUser != null)
			defaultUser.Save();
	}

	public static void UnlockLevels()
	{
		// Stores 1, sets the flag, updates the store button and writes out defaultUser.
		unlockLevels.Value = 1;
		unlockLevels.Save(Prefs.USERPREF_UNLOCKLEVELS);

		if (unlockLevels.Value != 0)
			unlockLevelsCheat = true;
		
		StoreManager.instance.UpdateUnlockButton(!unlockLevelsCheat);
		
		if (defaultUser != null)
			defaultUser.Save();
	}
	#endregion

  #region Button Sounds
  /// <summary>
  /// Plays a sound fx indicating a button has been pressed
  /// </summary>
  public static void PlayButtonPress()
  {
    // Plays only when sound effects are on, using the audio component on the buttonSound object.
    if(SoundManager.SoundFX())
      instance.buttonSound.audio.Play();
  }
  #endregion
  void Update()
  {
    // Escape acts as back. MAIN ignores it, the select screens and the store step back, and
    // in-game it pauses.
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      switch (currentMenu)
      {
        case GameManager.MenuType.MAIN:
        break;
        case GameManager.MenuType.CHAPTER_SELECT:
        ChapterSelectBack();
        break;
        case GameManager.MenuType.LEVEL_SELECT:
        LevelSelectBack();
        break;
        case GameManager.MenuType.INGAME_HUD:
        // The key is ignored while the time scale is 0.25 or lower.
        if(Time.timeScale > .25f)
        {
          InGameHUD.instance.PausePressed();
        }
        break;

        case GameManager.MenuType.STORE:
        // The store was opened through GoToMenu, so currentMenu is STORE and ChapterSelectBack
        // returns to MAIN.
        ChapterSelectBack();
        break;


      }
    }
  }

}
