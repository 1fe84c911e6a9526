/*
 * Enables a chapter's button when the unlock cheat is on or the unlock value has reached
 * chapterNumber. For example, a value of 3 enables chapters 1 to 3 and disables chapter 4.
 */
using UnityEngine;

public class ChapterButton : MonoBehaviour {
	
	public int chapterNumber;
	public UIButton chapterButton;
	
	private void SetupButtons ()
	{
		if(GameManager.unlockLevelsCheat || GameManager.chapterUnlockValue >= chapterNumber) {
			chapterButton.controlIsEnabled = true;	
		} else {
			chapterButton.controlIsEnabled = false;
		}
	}
}
