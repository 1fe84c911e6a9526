/*
 * Moves the object carrying the trail renderer to a given position, using a cached transform.
 */
using UnityEngine;

public class TouchTrail : MonoBehaviour
{
	public TrailRenderer trail;
	
	Transform thisTransform;
	
	void Awake()
	{
		thisTransform = transform;
	}
	
	public void SetTrailPosition(Vector3 pos)
	{
		thisTransform.position = pos;
	}
}
