/*
 * Treats screens 320 pixels wide or narrower as small, so a 480-pixel width is not small.
 */
using UnityEngine;

public class Utils
{
	public static bool IsSmallScreen()
	{
		if (Screen.width <= 320)
		{
			return true;
		}
		return false;
	}
}
