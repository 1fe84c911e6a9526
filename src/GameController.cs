/*
 * Creates a static user data store under a fixed name in Awake and saves it when the application
 * quits.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static FileDataSave userData;
	private const string DEFAULT_USER = "defaultData";
	
	private void Awake()
	{
		userData = new FileDataSave(DEFAULT_USER);
	}

	private void OnApplicationQuit()
	{
		userData.Save();
	}
}
