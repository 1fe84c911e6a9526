using UnityEngine;

/// <summary>
/// Reports a touch's direction, in eight 45-degree sectors, each time it has moved far enough
/// from where it began or was last reported.
/// </summary>
public class SwipeDirDetector
{
	public delegate void SwipeDirDetectorDetectedSwipe(SwipeDirDetector sender, SwipeDirection swipeDir);

	public event SwipeDirDetectorDetectedSwipe onSwipe;

	const float minSwipeDistance = 20.0f;

	static SwipeDirection[] sectors =
	{
		SwipeDirection.Right, SwipeDirection.Right | SwipeDirection.Up, SwipeDirection.Up, SwipeDirection.Left | SwipeDirection.Up,
		SwipeDirection.Left, SwipeDirection.Left | SwipeDirection.Down, SwipeDirection.Down, SwipeDirection.Right | SwipeDirection.Down
	};

	Vector2 startPosition;

	public void onTouchBegan(Touch touch)
	{
		startPosition = touch.position;
	}

	public void onTouchMoved(Touch touch)
	{
		Vector2 move = touch.position - startPosition;
		if (move.magnitude < minSwipeDistance)
			return;

		startPosition = touch.position;
		// Sector 0 is centred on the right, counting counter-clockwise.
		int sector = (int)System.Math.Round(System.Math.Atan2(move.y, move.x) / (System.Math.PI / 4));
		if (onSwipe != null)
			onSwipe(this, sectors[(sector + 8) % 8]);
	}
}
