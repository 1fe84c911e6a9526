/*
 * Loads the small or regular base scene, depending on the width check in Utils.
 */
using UnityEngine;

public class StartScene : MonoBehaviour
{
	void Awake()
	{
		if(Utils.IsSmallScreen())
		{
			Application.LoadLevel("BaseSceneSmall");
		}
		else
		{
			Application.LoadLevel("BaseScene");
		}
	}
}
