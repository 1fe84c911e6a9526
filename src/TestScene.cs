/*
 * Turns on swiping at start and draws a Reset button that reloads the current scene.
 */
using UnityEngine;

public class TestScene : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		NinjaManager.swipeActive = true;
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(5, 5, 50, 30), "Reset"))
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
}
