/*
 * Plays its sound when spawned and, by default, destroys itself once the clip has finished.
 */
using UnityEngine;

public class SoundPrefab : MonoBehaviour
{
	public bool destroyOnFinish = true;
	
	void Start()
	{
		SoundManager.PlaySoundFX(this.gameObject);
		if (destroyOnFinish)
		{
			Destroy(this.gameObject, this.audio.clip.length);
		}
	}
}
