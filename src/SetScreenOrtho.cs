/*
 * Sets the main camera's orthographic size in Awake from the screen aspect ratio, with separate
 * cases for landscape and portrait, and leaves unmatched ratios alone. It also draws guide boxes
 * and a line as editor gizmos.
 */
using UnityEngine;

public class SetScreenOrtho : MonoBehaviour {

	static float adHeight = 25.0f / 8.0f;
	public bool landscape;
	float DroidBoxX = 9.0f;
    float DroidBoxY = 16.0f;
	float iPadBoxX = 10.5f;
	float iPadBoxY = 14.0f;

	void Awake() {
        // Width over height, bucketed by SimplifyRatio. For example, 640x960 gives 0.666, which
        // becomes 6 and matches the 2/3 case.
        var ratio = SimplifyRatio((float)Screen.width / (float)Screen.height);
        if (landscape) {
            if (Mathf.Approximately(ratio, SimplifyRatio(3.0f/2.0f))) {
                Camera.main.orthographicSize = 10.0f;
            }
            else if (Mathf.Approximately(ratio, SimplifyRatio(4.0f/3.0f))) {
                Camera.main.orthographicSize = 11.25f;
            }
        }
        else {
            if (Mathf.Approximately(ratio, SimplifyRatio(2.0f/3.0f))) {
                Camera.main.orthographicSize = 15.3f;
            }
            else if (Mathf.Approximately(ratio, SimplifyRatio(3.0f/4.0f))) {
                Camera.main.orthographicSize = 14.0f;
            }
            else if (ratio <= 5.0f) {
                Camera.main.orthographicSize = 16.0f;
            }
        }
    }

    /// <summary>
    /// Floors ratio times 10 into whole-number buckets. For example, 4/3 gives 13 and 3/2 gives 15.
    /// </summary>
    float SimplifyRatio(float ratio) {
        return Mathf.Floor(ratio * 10);
    }

	/// <summary>
	/// The magenta box spans x ±9 and y ±14, and the red box spans x ±10.5 and y ±16.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.magenta;
		Gizmos.DrawLine(new Vector3(-DroidBoxX, -iPadBoxY, 0.0f), new Vector3(-DroidBoxX, iPadBoxY, 0.0f));
		Gizmos.DrawLine(new Vector3(DroidBoxX, -iPadBoxY, 0.0f), new Vector3(DroidBoxX, iPadBoxY, 0.0f));
		Gizmos.DrawLine(new Vector3(-DroidBoxX, iPadBoxY, 0.0f), new Vector3(DroidBoxX, iPadBoxY, 0.0f));
		Gizmos.DrawLine(new Vector3(-DroidBoxX, -iPadBoxY, 0.0f), new Vector3(DroidBoxX, -iPadBoxY, 0.0f));

		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(-iPadBoxX, -DroidBoxY, 0.0f), new Vector3(-iPadBoxX, DroidBoxY, 0.0f));
		Gizmos.DrawLine(new Vector3(iPadBoxX, -DroidBoxY, 0.0f), new Vector3(iPadBoxX, DroidBoxY, 0.0f));
		Gizmos.DrawLine(new Vector3(-iPadBoxX, DroidBoxY, 0.0f), new Vector3(iPadBoxX, DroidBoxY, 0.0f));
		Gizmos.DrawLine(new Vector3(-iPadBoxX, -DroidBoxY, 0.0f), new Vector3(iPadBoxX, -DroidBoxY, 0.0f));

		Gizmos.color = Color.yellow;
		// The yellow line sits at y = -14 + 3.125 = -10.875.
		Gizmos.DrawLine(new Vector3(-DroidBoxX, -iPadBoxY + adHeight, 0.0f), new Vector3(DroidBoxX, -iPadBoxY + adHeight, 0.0f));
	}
}
