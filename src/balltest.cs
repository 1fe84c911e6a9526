/*
 * Spawns a copy of the ball every five seconds without end and raises the shown count.
 */
using UnityEngine;
using System.Collections;

public class balltest : MonoBehaviour
{
	
	public GameObject ball;
	
	void Start()
	{
		StartCoroutine(AddBalls());
	}
	 
	 IEnumerator AddBalls()
	 {
		while(true)
		{
			yield return new WaitForSeconds(5);
			Instantiate( ball );
			ballcount.UpdateBallCount();
		}
     }

}
