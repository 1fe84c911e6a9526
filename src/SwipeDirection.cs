/// <summary>
/// A diagonal swipe holds two flags; All is the four together.
/// </summary>
[System.Flags]
public enum SwipeDirection
{
	Left = 1,
	Right = 2,
	Up = 4,
	Down = 8,
	All = Left | Right | Up | Down
}
