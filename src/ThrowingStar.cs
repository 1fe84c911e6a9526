/*
 * A thrown star that keeps a constant speed, sticks after repeated bounces, and is destroyed after
 * five seconds if it has not stuck.
 */
using UnityEngine;

public class ThrowingStar : Weapon
{
	public ConstantForce cf;
	protected Rigidbody thisRigidbody;
	protected int collideCount = 0;
	public int maxCollideCount = 5;
	
	private float projectileSpeed = 15.0f;
	
	protected float collisionRate = 0.005f;
	protected float nextCollisionTime = 0f;
	
	protected Vector3 vel = Vector3.zero;
	protected Vector3 newVel;
	
	public GameObject hitParticles;
	
	private bool canStick = true;
	
	public override void FireWeapon(Vector3 dir)
	{
		collideCount = 0;
		base.FireWeapon(dir);
		
		cf.enabled = true;
		
		thisRigidbody = gameObject.rigidbody;
		
		Invoke("DestroyMe",5.0f);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer == 9)//Dies
		{
			DestroyMe();
		}
		else if(collision.gameObject.layer == 8)//Stick
		{
			StickInObject();
		}
		else
		{
			// play some particles for the world
			Instantiate(hitParticles, transform.position, Quaternion.identity);
			
			// Hits less than collisionRate (0.005 s) apart count once, so with the default
			// maxCollideCount five separate bounces make it stick.
			if(Time.time > nextCollisionTime)
			{
				nextCollisionTime = Time.time + collisionRate;
				collideCount++;
			}
			
			if(collideCount >= maxCollideCount)
			{
				StickInObject();
			}
		}	
	}

	public void StickInObject()
	{
		if(canStick)
		{
			canStick = false;

			InGameHUD.RemoveWeapon(gameObject);
			
			// Destroying this component removes its LevelSaveable base, so a plain LevelSaveable
			// is added to keep the stuck star saveable.
			gameObject.AddComponent("LevelSaveable");
			
			Destroy(cf);
			Destroy(rigidbody);
			Destroy(collider);
			
			Destroy(this);
		}
	}
	void LateUpdate()
	{
		newVel = vel = thisRigidbody.velocity;
		
		// Rescales the velocity to projectileSpeed every frame so bounces never slow the star;
		// thisRigidbody is assigned in FireWeapon.
		thisRigidbody.velocity = newVel.normalized * projectileSpeed;
		vel.z = 0.0f;
	}
}
