using UnityEngine;

public class GameCenterOnly : MonoBehaviour {
	
	/* 
	This is a stub script that does nothing
	but allows us to run the game scene directly to
	debug gamecenter stuff without going through
	First and the menus, yet still be able to include
	it in the main flow without creating a build setting issue
	*/
	
	void Awake () {
		// Removes itself at once, so the object never stays in the scene it was loaded into.
		DestroyObject( this.gameObject );
	}

}
