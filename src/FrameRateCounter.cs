/*
 * Shows the average frame rate on the attached GUIText, recomputed every half second.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class FrameRateCounter : MonoBehaviour
{
	private float accum   = 0f;
	private int frames  = 0;
	private float timeleft;
	private float updateInterval = 0.5f;
	
	void Start()
	{
		if( !guiText )
		{
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// At 60 fps each frame adds about 60, so 30 frames average to 60; a timeScale of 0 reads
		// as 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 )
		{
			float fps = accum/frames;
			guiText.text = fps.ToString("f2");
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
