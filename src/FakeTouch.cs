using UnityEngine;

/// <summary>
/// Mouse input shaped like a touch, using finger id 2 to stand for the mouse.
/// </summary>
public struct FakeTouch
{
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;
	public int tapCount;
	public TouchPhase phase;

	/// <summary>
	/// Returns a FakeTouch from mouse information. Call every frame from Update.
	/// </summary>
	/// <returns>The touch.</returns>
	/// <param name="lastMousePosition">a variable to store the <seealso cref="Vector2"/> from the last frame.</param>
	public static FakeTouch MouseTouch(ref Vector2? lastMousePosition)
	{
		var touch = new FakeTouch();
		touch.fingerId = 2;
		
		// Delta stays zero on the first frame or right after release, when no previous position is
		// stored.
		if (lastMousePosition.HasValue)
		{
			touch.deltaPosition = (Vector2)Input.mousePosition - lastMousePosition.Value;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			touch.phase = TouchPhase.Began;
			lastMousePosition = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			touch.phase = TouchPhase.Ended;
			// Clearing the stored position makes the next press start with a zero delta.
			lastMousePosition = null;
		}
		else
		{
			// Any frame without a press or release reads as Moved, even with the button up.
			touch.phase = TouchPhase.Moved;
			lastMousePosition = Input.mousePosition;
		}
		
		touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		
		return touch;
	}
}
