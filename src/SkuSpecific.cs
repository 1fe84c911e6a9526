/*
 * Destroys its own game object in Awake when the Android flag is cleared in the inspector.
 */
using UnityEngine;

public class SkuSpecific : MonoBehaviour {

    public bool iOS = true;
    public bool Android = true;
    public bool Web = true;
    public bool Desktop = true;
    public bool destroyWithAllStar;
	public bool adVersionOnly = true;

	void Awake() {
        if (!Android) {
            Destroy(this.gameObject);
            return;
        }
    }
}
