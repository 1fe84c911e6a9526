using UnityEngine;

public class GameUIScore : MonoBehaviour 
{
    public SpriteText spriteText;
    private int displayScore = 0;
    private int tempScore = 0;

	// Update is called once per frame
	void Update () 
    {
        tempScore = ScoreManager.GetScore();

        if (displayScore < tempScore)
        {
            // Counts up about 3000 points per second and is clamped so it never overshoots the
            // real score.
            displayScore += (int)(Time.deltaTime*3000);

            if (displayScore > tempScore)
                displayScore = tempScore;

            spriteText.Text = displayScore.ToString();
        }
        else if (displayScore > tempScore)
        {
            // this will occur when starting or restarting a level
            displayScore = tempScore;

            spriteText.Text = displayScore.ToString();
        }
	}
}
