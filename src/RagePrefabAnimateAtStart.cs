using UnityEngine;

public class RagePrefabAnimateAtStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (animation) {
            animation.Play();
        }
	}
}
