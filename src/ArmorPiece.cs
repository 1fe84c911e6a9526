/*
 * Destroys its GameObject 3.5 seconds after the component starts.
 */
using UnityEngine;

public class ArmorPiece : MonoBehaviour
{
	void Start ()
	{
		
		Destroy (gameObject, 3.5f);
	}
}
