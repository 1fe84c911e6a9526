using UnityEngine;

public class LevelButton : MonoBehaviour {

	public int levelIndex;
	public UIButton levelButton;

	/// <summary>
	/// The button is enabled with the cheat or below the chapter's unlocked count, and shows the
	/// level's saved stars.
	/// </summary>
	private void SetupButtons ()
	{
		levelButton.controlIsEnabled = GameManager.unlockLevelsCheat || levelIndex < GameManager.levelUnlockedValue;
		levelButton.Text = (levelIndex + 1) + new string('*', GameManager.GetLevelStarCount(GameManager.loadedChapterNumber, levelIndex));
	}

	public void LevelPressed ()
	{
		GameManager.PlayButtonPress();
		GameManager.instance.LevelSelected(levelIndex);
	}
}
