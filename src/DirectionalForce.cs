/*
 * Pushes every rigidbody staying in this trigger along the object's local right axis, scaled by
 * power, on each physics step.
 */
using UnityEngine;

public class DirectionalForce : LevelSaveable {

	public float power = 40f;
	
	void OnTriggerStay(Collider other) {
		if(other.attachedRigidbody) {
			other.attachedRigidbody.AddForce( transform.TransformDirection(Vector3.right) * power );
		}
	}
}
