using UnityEngine;

public class Coin : LevelSaveable {
	public GameObject effectPrefab;
	public int points = 100;
	
	void Start () {
		// Every live coin raises the HUD count, which RemoveCoin lowers again on pickup.
		InGameHUD.liveCoinCount++;
	}
	
	/// <summary>
	/// Any collider entering the trigger collects the coin, and the score rises by points.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		InGameHUD.RemoveCoin(); // Let the HUD know that a coin has been destroyed.
		GameObject.Instantiate(effectPrefab, transform.position, Quaternion.identity);
		ScoreManager.AddToScore(points);
		if( InGameHUD.instance ) {
			InGameHUD.instance.PlayStarSound();	
		}
		
		Destroy(gameObject);
	}
}
