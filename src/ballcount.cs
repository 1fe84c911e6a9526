/*
 * Counts spawned balls in a static field and writes the total to the first instance's GUIText.
 */
using UnityEngine;

public class ballcount : MonoBehaviour
{
    static ballcount instance;
	
	static public int balls = 1;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }
	
    public static void UpdateBallCount()
    {
		balls++;
		instance.guiText.text = "balls: " + balls;
    }
}
