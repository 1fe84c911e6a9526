/*
 * Swipe hint level object. It registers with NinjaManager while alive, plays the hand and arrow
 * animations, and reapplies both sprites' colors each frame until destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpSwipe : LevelSaveable
{
	public PackedSprite psHand;
	public PackedSprite psArrow;
	
	public Animation handAnim;
	public Animation arrowAnim;
	
	private bool continueAnim = true;
	
    // Use this for initialization
    void Start () 
	{
		continueAnim = true;

		NinjaManager.helpSwipe = gameObject;
		
		StartCoroutine( UpdateColor());
    }

	void OnDestroy()
	{
		continueAnim = false;
		
		
		NinjaManager.helpSwipe = null;

	}
	
	IEnumerator UpdateColor()
	{
		handAnim.Play();
		arrowAnim.Play();
		
		// OnDestroy sets continueAnim to false, which ends this loop.
		while(continueAnim)
		{
			psHand.SetColor(psHand.color);
			psArrow.SetColor(psArrow.color);
			
			yield return 1;
		}
	}
}
