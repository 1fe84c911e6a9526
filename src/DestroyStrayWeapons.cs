/*
 * Tells any Weapon that enters this trigger to destroy itself.
 */
using UnityEngine;

public class DestroyStrayWeapons : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		Weapon weapon = other.gameObject.GetComponent<Weapon>();
		if(weapon) {
			weapon.DestroyMe();
		}
	}
}
