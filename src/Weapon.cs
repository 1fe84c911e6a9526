/*
 * Base weapon: firing registers it with the HUD and pushes it by direction times firePower, and
 * destruction unregisters it.
 */
using UnityEngine;

public class Weapon : LevelSaveable
{
	public float firePower = 150.0f;
	
	public virtual void FireWeapon(Vector3 dir)
	{
		InGameHUD.AddWeapon(gameObject);
		rigidbody.AddForce(dir*firePower);
	}
	
	public virtual void DestroyMe()
	{
		Destroy(gameObject);
	}

	public virtual void OnDestroy()
	{
		InGameHUD.RemoveWeapon(gameObject);
	}
}
