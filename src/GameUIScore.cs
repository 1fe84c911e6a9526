using UnityEngine;

public class GameUIScore : MonoBehaviour 
{
    public SpriteText spriteText;
    private int displayScore = 0;
    private int realScore = 0;

	// Update is called once per frame
	void Update () 
    {
        realScore = ScoreManager.GetScore();

        if (displayScore < realScore)
        {
            // Counts up about 3000 points per second and is clamped so it never overshoots the
            // real score.
            displayScore += (int)(Time.deltaTime*3000);

            if (displayScore > realScore)
                displayScore = realScore;

            spriteText.Text = displayScore.ToString();
        }
        else if (displayScore > realScore)
        {
            // this will occur when starting or restarting a level
            displayScore = realScore;

            spriteText.Text = displayScore.ToString();
        }
	}
}
