using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-game HUD: follows the level's ninjas, weapons in flight, swipes and coins, completes the
/// level when the last ninja is gone and no weapon flies, and drives the pause, hint and level
/// buttons.
/// </summary>
public class InGameHUD : MonoBehaviour
{
	public static InGameHUD instance;
	public static int liveCoinCount;

	public SpriteText swipeText;
	public SpriteText coinText;
	public GameObject starSound;
	public GameObject pausePanel;
	public GameObject completePanel;
	public SpriteText completeText;

	static int swipeCount;
	static int coinsCollected;
	static List<GameObject> ninjas = new List<GameObject>();
	static List<GameObject> weapons = new List<GameObject>();
	// Only a level being played can complete; clearing or leaving it does not.
	static bool playing;
	bool paused;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	// Checked in the HUD's own frame, so the weapons that a kill fires are counted first.
	void Update()
	{
		CheckComplete();
	}

	public static void StartGame()
	{
		ScoreManager.ResetScore();
		swipeCount = 0;
		coinsCollected = 0;
		liveCoinCount = 0;
		weapons.Clear();
		ninjas.Clear();
		playing = false;

		instance.Resume();
		instance.completePanel.SetActiveRecursively(false);
		instance.UpdateTexts();
		instance.StartCoroutine(instance.StartLevel());
	}

	/// <summary>
	/// The replaced level's pieces are destroyed at the end of the frame, so the new ones are
	/// looked for once they have started.
	/// </summary>
	IEnumerator StartLevel()
	{
		yield return null;

		foreach (Ninja ninja in FindObjectsOfType(typeof(Ninja)))
			ninjas.Add(ninja.gameObject);

		if (GameManager.GetLevelHint(GameManager.loadedChapterNumber, GameManager.loadedLevelIndex))
			ShowHints();

		playing = true;
		NinjaManager.swipeActive = !paused;
	}

	static void ShowHints()
	{
		foreach (HintArrow arrow in FindObjectsOfType(typeof(HintArrow)))
			arrow.EnableHint();
	}

	void UpdateTexts()
	{
		swipeText.Text = "Swipes: " + swipeCount;
		coinText.Text = "Stars: " + coinsCollected;
	}

	public static void SwipeUsed()
	{
		swipeCount++;
		if (instance)
			instance.UpdateTexts();
	}

	public static void RemoveCoin()
	{
		liveCoinCount--;
		coinsCollected++;
		if (instance)
			instance.UpdateTexts();
	}

	public void PlayStarSound()
	{
		SoundManager.PlaySoundFX(starSound);
	}

	public static void AddWeapon(GameObject weapon)
	{
		if (!weapons.Contains(weapon))
			weapons.Add(weapon);
	}

	public static void RemoveWeapon(GameObject weapon)
	{
		weapons.Remove(weapon);
	}

	public static void RemoveNinja(GameObject ninja)
	{
		ninjas.Remove(ninja);
	}

	static void CheckComplete()
	{
		if (playing && ninjas.Count == 0 && weapons.Count == 0)
			LevelComplete();
	}

	static void LevelComplete()
	{
		playing = false;
		NinjaManager.swipeActive = false;

		int chapter = GameManager.loadedChapterNumber;
		int level = GameManager.loadedLevelIndex;
		int score = ScoreManager.GetScore();
		if (coinsCollected > GameManager.GetLevelStarCount(chapter, level))
			GameManager.SetLevelStarCount(chapter, level, coinsCollected);
		if (score > GameManager.GetLevelHighScore(chapter, level))
			GameManager.SetLevelHighScore(chapter, level, score);
		GameManager.UnlockNextLevelUnlockNumber(chapter, level);

		instance.completePanel.SetActiveRecursively(true);
		instance.completeText.Text = "Level complete! Stars: " + coinsCollected + " Score: " + score;
	}

	public void PausePressed()
	{
		GameManager.PlayButtonPress();
		if (paused)
		{
			Resume();
			return;
		}
		paused = true;
		Time.timeScale = 0;
		NinjaManager.swipeActive = false;
		pausePanel.SetActiveRecursively(true);
	}

	void Resume()
	{
		paused = false;
		Time.timeScale = 1;
		NinjaManager.swipeActive = playing;
		pausePanel.SetActiveRecursively(false);
	}

	public static void ShowInGameStore(bool on)
	{
		GameManager.ShowStoreFromIngame(on);
	}

	#region Buttons
	public void HintPressed()
	{
		GameManager.PlayButtonPress();
		Resume();
		if (GameManager.GetHintCount() > 0)
		{
			GameManager.UseHint();
			GameManager.SetLevelHint(GameManager.loadedChapterNumber, GameManager.loadedLevelIndex, true);
			ShowHints();
		}
		else
		{
			ShowInGameStore(true);
		}
	}

	public void NextPressed()
	{
		GameManager.PlayButtonPress();
		Resume();
		GameManager.NextLevel();
	}

	public void RestartPressed()
	{
		GameManager.PlayButtonPress();
		Resume();
		GameManager.ReloadLevel();
	}

	public void MenuPressed()
	{
		GameManager.PlayButtonPress();
		playing = false;
		Resume();
		GameManager.instance.GoToMenu(GameManager.MenuType.LEVEL_SELECT);
	}
	#endregion
}
