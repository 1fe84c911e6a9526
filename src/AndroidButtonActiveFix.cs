/*
 * Reactivates its GameObject and moves it back to its parent's origin when called.
 */
using UnityEngine;

public class AndroidButtonActiveFix : MonoBehaviour
{
	public void AndroidFixHack ()
	{
		gameObject.active = true;
		transform.localPosition = Vector3.zero;		
	}
}
