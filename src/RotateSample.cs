/*
 * On start, ping-pongs a rotation of 0.25 on x with back easing.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour
{	
	void Start()
	{
		iTween.RotateBy(gameObject,iTween.Hash("x",.25, "easeType","easeInOutBack","loopType", "pingPong","delay",.4));		
	}
}
