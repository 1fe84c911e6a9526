/*
 * Pushes a ragdoll apart. Every listed rigidbody gets the shared force, and the top and bottom
 * bodies also get their own extra force. The ninjaScreen clip plays when sound effects are on, and
 * the object is removed shortly after.
 */
using UnityEngine;

public class DeadNinja : MonoBehaviour {

	public Rigidbody[] bodyParts;
	public Rigidbody topBody;
	public Rigidbody bottomBody;
	public PackedSprite animatedBody;
	public AudioClip ninjaScreen;

	public void AddHitForce(Vector3 addForce, Vector3 pos, Vector3 topForce, Vector3 bottomForce) {
		foreach(Rigidbody body in bodyParts) {
			Vector3 force = addForce;
			// A body set as both top and bottom receives both extra forces.
			if(body == topBody) {
				force += topForce;
			}
			if(body == bottomBody ) {
				force += bottomForce;
			}

			// A zero pos applies force at the centre of mass; any other pos applies it at that
			// world point, which also adds spin.
			if (pos != Vector3.zero) {
				body.AddForceAtPosition(force, pos);
			} else {
				body.AddForce( force );
			}
		}
		
		if(ninjaScreen != null && SoundManager.SoundFX()) {
			audio.PlayOneShot(ninjaScreen);
		}
		
		Destroy(gameObject, 2.75f);
	}
		
	public void PlayDeadAnim(string anim) {
		if(animatedBody) {
			animatedBody.PlayAnim(anim);
		}
	}
	
}
