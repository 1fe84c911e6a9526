/*
 * Opens a Flurry analytics session on start and ends it when the application quits.
 */
using Prime31;
using UnityEngine;

public class Flurry : MonoBehaviour
{
	void Start()
	{
		FlurryAnalytics.startSession( "FLURRY_API_KEY", false );
	}
	
	
	void OnApplicationQuit()
	{
		FlurryAnalytics.onEndSession();
	}
}
