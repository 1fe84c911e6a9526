/*
 * Keeps a single running score in a static GRSavableInt. Awake records the first instance and
 * recreates the score, and AddToScore ignores points until an instance exists.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    public static ScoreManager instance = null;
    static GRSavableInt score;
	// Use this for initialization
	void Awake () {
        if (!instance) {
            instance = this;
        }
        // This runs on every Awake, so each new manager starts a fresh score.
        score = new GRSavableInt(null);
    }

    public static int GetScore() {
        return score.Value;
    }

    public static void ResetScore() {
        score.Value = 0;
    }

    public static void AddToScore(int points) {
        if (instance != null) {
            score.Value = score.Value + points;
        }
    }
}
