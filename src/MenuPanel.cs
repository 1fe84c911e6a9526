using UnityEngine;

public class MenuPanel : MonoBehaviour
{
	/// <summary>
	/// Shows or hides the panel's object with everything under it.
	/// </summary>
	public void EnablePanel(bool on)
	{
		gameObject.SetActiveRecursively(on);
	}
}
