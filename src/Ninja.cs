/*
 * Controls one enemy ninja, which may carry up to four weapons at fixed mounts and a stack of
 * armour, and dies when swiped or hit. Start spawns each weapon whose ID is 0 or more at its
 * mount, left inactive. Blows arrive through NinjaSwiped, called from NinjaManager's swipe
 * linecast, or through OnCollisionEnter into HitByObject. Each blow goes to RemoveArmor first,
 * which drops one armour piece and absorbs it; once armour is gone the ninja is replaced by a
 * dead-ninja prefab picked from the hit direction and the striking weapon. The loaded IDs shape
 * the spawned weapons only if SetData runs before Start.
 */
using UnityEngine;
using System.Collections;

public class Ninja:LevelSaveable {

    /// <summary>
    /// Each mount ID indexes weapons, so it must be below weapons.Length; -1 leaves that mount
    /// empty. The left-mid ID also picks the display weapon and the weapon thrown by NinjaSwiped.
    /// </summary>
    [HideInInspector]
	public int weaponTopCenterID = -1;
    [HideInInspector]
	public int weaponBottomCenterID = -1;
    [HideInInspector]
	public int weaponLeftMidID = -1;
    [HideInInspector]
	public int weaponRightMidID = -1;
    public GameObject deadNinjaHorizPrefab;
    public GameObject deadNinjaVertPrefab;
    public GameObject deadNinjaLeftDownPrefab;
    public GameObject deadNinjaRightDownPrefab;
    public GameObject deadNinjaByStarPrefab;
    public GameObject bloodSplatterPrefab;
    /// <summary>
    /// Indexed by weaponLeftMidID, in step with weapons.
    /// </summary>
    public GameObject[] displayWeaponPrefab;
	public GameObject[] weapons;
	public int points = 500;
    public string[] gizmoIcons;
    /// <summary>
    /// Only entry 0 is read, as the unarmoured animation.
    /// </summary>
    public string[] animationNames;
    /// <summary>
    /// Indexed by armorCount - 1, so it needs one entry per armour level in use.
    /// </summary>
    public string[] armorAnimationNames;
    public Transform armorHelmetPos;
    public Transform armorBodyPos;
    public Transform armorArmLPos;
    public Transform armorArmRPos;
    public GameObject armorHelmetPrefab;  
    public GameObject armorBodyPrefab;
    public GameObject armorArmLPrefab;
    public GameObject armorArmRPrefab;
    public Transform weaponAttachPosition;
    public Transform weaponTopCenterLocation;
    /// <summary>
    /// Each mount's Weapon is filled in Start and stays inactive until FireWeapon; OnClean destroys
    /// any that are still set.
    /// </summary>
    Weapon weaponTopCenter;
    public Transform weaponBottomCenterLocation;
    Weapon weaponBottomCenter;
    public Transform weaponLeftMidLocation;
    Weapon weaponLeftMid;
    public Transform weaponRightMidLocation;
    Weapon weaponRightMid;
    [HideInInspector]
    public int armorCount;
    public PackedSprite body;

    void Start() {
        if (weaponTopCenterID >= 0) {
            // The weapon is not parented to the ninja, so it outlives the ninja unless OnClean
            // destroys it or FireWeapon sends it off.
            var newWeapon = (GameObject)Object.Instantiate(
                weapons[weaponTopCenterID], weaponTopCenterLocation.position, weaponTopCenterLocation.rotation);
            weaponTopCenter = newWeapon.GetComponent<Weapon>();
            // Kept inactive so it stays at its mount until FireWeapon activates it.
            weaponTopCenter.gameObject.active = false;
        }
        if (weaponBottomCenterID >= 0) {
            var newWeapon = (GameObject)Object.Instantiate(
                weapons[weaponBottomCenterID], weaponBottomCenterLocation.position, weaponBottomCenterLocation.rotation);
            weaponBottomCenter = newWeapon.GetComponent<Weapon>();
            weaponBottomCenter.gameObject.active = false;
        }
        if (weaponLeftMidID >= 0) {
            var newWeapon = (GameObject)Object.Instantiate(
                weapons[weaponLeftMidID], weaponLeftMidLocation.position, weaponLeftMidLocation.rotation);
            weaponLeftMid = newWeapon.GetComponent<Weapon>();
            weaponLeftMid.gameObject.active = false;
        }
        if (weaponRightMidID >= 0) {
            var newWeapon = (GameObject)Object.Instantiate(
                weapons[weaponRightMidID], weaponRightMidLocation.position, weaponRightMidLocation.rotation);
            weaponRightMid = newWeapon.GetComponent<Weapon>();
            weaponRightMid.gameObject.active = false;
        }
        // The left-mid ID also indexes displayWeaponPrefab; a ninja with none (-1) shows no weapon.
        if (weaponLeftMidID >= 0 && displayWeaponPrefab[weaponLeftMidID]) {
            var newObj = (GameObject)Object.Instantiate(displayWeaponPrefab[weaponLeftMidID], 
                weaponAttachPosition.position, Quaternion.identity);
            // Parenting makes the display weapon move with the ninja and be destroyed with it.
            newObj.transform.parent = transform;
        }
        // Sets the first sprite animation from the loaded armorCount.
        PlayAnimations();
	}

    /// <summary>
    /// Destroys the mount weapons, which are not children of the ninja. NinjaSwiped calls this
    /// because it kills the ninja without firing them.
    /// </summary>
    public override void OnClean() {
        if (weaponTopCenter) {
            Destroy(weaponTopCenter.gameObject);
        }
        if (weaponBottomCenter) {
            Destroy(weaponBottomCenter.gameObject);
        }
        if (weaponLeftMid) {
            Destroy(weaponLeftMid.gameObject);
        }
        if (weaponRightMid) {
            Destroy(weaponRightMid.gameObject);
        }
    }

    void OnCollisionEnter(Collision collision) {
        var relativeVelocity = collision.relativeVelocity.normalized;
        // The normalized relative velocity times 100 becomes the force, and the first contact
        // point is used. Passing All lets HitByObject work out the direction from the force, and
        // passing the other object lets DeadNinja pick a star or pick death.
        HitByObject(relativeVelocity * 100, collision.contacts[0].point, SwipeDirection.All, 
            collision.gameObject);
    }

    /// <summary>
    /// A swipe spends armour first; once none is left it fires one weapon of the left-mid type, if
    /// it has one, along the swipe and kills the ninja.
    /// </summary>
    public void NinjaSwiped(Vector3 addForce, Vector3 pos, Vector3 direction, SwipeDirection swipeDir) {
        if (RemoveArmor()) {
            return;
        }
        // The direction is the unnormalized segment from NinjaManager. Once normalized, it aims
        // the thrown weapon and, times 100, becomes the death force.
        Vector3 newdir = direction.normalized;        
        if (weaponLeftMidID >= 0) {
            var weapon = (GameObject)Object.Instantiate(
                weapons[weaponLeftMidID], transform.position, Quaternion.identity);
            var throwingStar = weapon.GetComponent<Weapon>();
            throwingStar.FireWeapon(newdir);
        }
        // A null collision means only the swipe direction chooses the dead-ninja prefab.
        DeadNinja(newdir * 100.0f, pos, swipeDir, null);
        OnClean();
        Destroy(this.gameObject);
    }

    public void HitByObject(Vector3 addForce, Vector3 pos, SwipeDirection swipeDir, GameObject collision) {
        if (RemoveArmor()) {
            return;
        }
        // Points are added only on the killing blow, after armour is gone.
        ScoreManager.AddToScore(points);
        
        
        // Only the first flag that matches, tested in the order Left, Right, Up, Down, overwrites
        // one component. For example, Right|Up sets x to 100 and keeps the incoming y.
        if ((swipeDir & SwipeDirection.Left) != 0) {
            addForce.x = -100;
        }
        else if ((swipeDir & SwipeDirection.Right) != 0) {
            addForce.x = 100;
        }
        else if ((swipeDir & SwipeDirection.Up) != 0) {
            addForce.y = 100;
        } 
        else if ((swipeDir & SwipeDirection.Down) != 0) {
            addForce.y = -100;
        }
        
        // For All, the direction becomes a single axis taken from the force's signs, and y is
        // tested last so it wins. For example, a force of (50, -20) gives Right and then Down.
        if (swipeDir == SwipeDirection.All) {
            if (addForce.x > 0.0f) {
                swipeDir = SwipeDirection.Right;
            }
            else if (addForce.x < 0.0f) {
                swipeDir = SwipeDirection.Left;
            }
            if (addForce.y > 0.0f) {
                swipeDir = SwipeDirection.Up;
            }
            else if (addForce.y < 0.0f) {
                swipeDir = SwipeDirection.Down;
            }
        }

        DeadNinja(addForce, pos, swipeDir, collision);
        // Activates and fires the mount weapons before the ninja is destroyed.
        FireWeapon();
        Destroy(this.collider);			
        Destroy(this.gameObject);
    }

    void DeadNinja(Vector3 addForce, Vector3 pos, SwipeDirection swipeDir, GameObject collision) {
        // The blood splatter spawns on every death.
        Object.Instantiate(bloodSplatterPrefab, transform.position, Quaternion.identity);
        GameObject newNinja = null;
        InGameHUD.RemoveNinja(gameObject);
        if (collision != null) {
            var weapon = collision.GetComponent<Weapon>();
            // Pick is tested before ThrowingStar because a Pick is also a ThrowingStar and would
            // otherwise take the plain star branch.
            if (weapon is Pick) {
                newNinja = (GameObject)Object.Instantiate(deadNinjaByStarPrefab, transform.position, Quaternion.identity);
                var deadNinja = newNinja.GetComponent<DeadNinja>();
                deadNinja.PlayDeadAnim("Pick");
            }
            else if (weapon is ThrowingStar) {
                newNinja = (GameObject)Object.Instantiate(deadNinjaByStarPrefab, transform.position, Quaternion.identity);
            }
        }
        // Directions are compared for exact equality, so any combination not listed falls to the
        // last branch. If a star prefab was already chosen it is reused and only the forces
        // change.
        if (swipeDir == (SwipeDirection.Right | SwipeDirection.Up) || swipeDir == (SwipeDirection.Left | SwipeDirection.Down)) {
            if (newNinja == null) {
                newNinja = (GameObject)Object.Instantiate(deadNinjaRightDownPrefab, transform.position, Quaternion.identity);
            }
            var deadNinja = newNinja.GetComponent<DeadNinja>();

            var rightFwd = new Vector3(1.0f, -1.0f, 0.0f);
            var leftFwd =  new Vector3(-1.0f, 1.0f, 0.0f);

            // In each branch the two extra vectors point across the cut line, one to each side.
            // Here the cut runs along (1,1), and the vectors are (1,-1) and (-1,1), each times
            // 400.
            deadNinja.AddHitForce(addForce, pos, rightFwd * 400, leftFwd * 400);
        }
        else if (swipeDir == (SwipeDirection.Right | SwipeDirection.Down) || swipeDir == (SwipeDirection.Left | SwipeDirection.Up)) {
            if (newNinja == null) {
                newNinja = (GameObject)Object.Instantiate(deadNinjaLeftDownPrefab, transform.position, Quaternion.identity);
            }
            var deadNinja = newNinja.GetComponent<DeadNinja>();

            var rightFwd = new Vector3(1.0f, 1.0f, 0.0f);
            var leftFwd =  new Vector3(-1.0f, -1.0f, 0.0f);

            // The cut runs along (1,-1), so the vectors are (1,1) and (-1,-1), each times 400.
            deadNinja.AddHitForce(addForce, pos, rightFwd * 400, leftFwd * 400);
        }
        else if (swipeDir == SwipeDirection.Left || swipeDir == SwipeDirection.Right) {
            if (newNinja == null) {
                newNinja = (GameObject)Object.Instantiate(deadNinjaHorizPrefab, transform.position, Quaternion.identity);
            }
            var deadNinja = newNinja.GetComponent<DeadNinja>();
            deadNinja.AddHitForce(addForce, pos,  Vector3.up * 800, Vector3.zero);
        }
        else if (swipeDir == SwipeDirection.Up || swipeDir == SwipeDirection.Down) {
            if (newNinja == null) {
                newNinja = (GameObject)Object.Instantiate(deadNinjaVertPrefab, transform.position, Quaternion.identity);
            }
            var deadNinja = newNinja.GetComponent<DeadNinja>();
            deadNinja.AddHitForce(addForce, pos, Vector3.left * 400, Vector3.right * 400);
        }
        else {
            if (newNinja == null) {
                newNinja = (GameObject)Object.Instantiate(deadNinjaHorizPrefab, transform.position, Quaternion.identity);
            }
            var deadNinja = newNinja.GetComponent<DeadNinja>();
            deadNinja.AddHitForce(addForce, pos, Vector3.up * 800, Vector3.zero);

        }
    }

    /// <summary>
    /// Returns true when the blow is absorbed. Starting from 3, successive blows drop the helmet,
    /// then both arms, then the body, and the fourth blow kills. A count above 3 drops nothing but
    /// still decrements.
    /// </summary>
    bool RemoveArmor() {
		if (armorCount > 0) {
            if (armorCount == 3) {
                Object.Instantiate(armorHelmetPrefab, armorHelmetPos.position, Quaternion.identity);
            }
            else if (armorCount == 2) {
                Object.Instantiate(armorArmLPrefab, armorArmLPos.position, Quaternion.identity);
                Object.Instantiate(armorArmRPrefab, armorArmRPos.position, Quaternion.identity);
            }
            else if (armorCount == 1) {
                Object.Instantiate(armorBodyPrefab, armorBodyPos.position, Quaternion.identity);
            }
            armorCount--;
			// Refreshes the sprite to match the new count.
			PlayAnimations();
			return true;
		}
		return false;
	}

    /// <summary>
    /// Each mount weapon is activated and fired outward from its mount: top goes up, bottom goes
    /// down, left goes left and right goes right.
    /// </summary>
    void FireWeapon() {
        if (weaponTopCenter) {
            weaponTopCenter.gameObject.active = true;
            weaponTopCenter.FireWeapon(Vector3.up);
        }
        if (weaponBottomCenter) {
            weaponBottomCenter.gameObject.active = true;
            weaponBottomCenter.FireWeapon(Vector3.down);
        }
        if (weaponLeftMid) {
            weaponLeftMid.gameObject.active = true;
            var dir = Vector3.left;
            // With left-mid ID 1 the left weapon flies along (-1,1,0), up and to the left.
            if (weaponLeftMidID == 1) {
                dir += Vector3.up;
            }
            weaponLeftMid.FireWeapon(dir);
        }
        if (weaponRightMid) {
            weaponRightMid.gameObject.active = true;
            var dir = Vector3.right;
            if (weaponLeftMidID == 1) {
                dir += Vector3.up;
            }
            weaponRightMid.FireWeapon(dir);
        }
    }

    public override System.Collections.Hashtable GetSaveData() {
        // Hashtable.Add throws if the base table already holds any of these keys.
        var hashtable = base.GetSaveData();
        hashtable.Add("wtc", weaponTopCenterID);
        hashtable.Add("wbc", weaponBottomCenterID);
        hashtable.Add("wlm", weaponLeftMidID);
        hashtable.Add("wrm", weaponRightMidID);
        hashtable.Add("armor", armorCount);
        return hashtable;
    }

    public override void SetData(System.Collections.Hashtable h) {
        base.SetData(h);
        // Parsing via ToString accepts any stored value whose text is an integer. A missing key
        // gives null and throws here.
        weaponTopCenterID = int.Parse(h["wtc"].ToString());
        weaponBottomCenterID = int.Parse(h["wbc"].ToString());
        weaponLeftMidID = int.Parse(h["wlm"].ToString());
        weaponRightMidID = int.Parse(h["wrm"].ToString());
        armorCount = int.Parse(h["armor"].ToString());
    }

	/// <summary>
	/// With armour, UpdateArmor plays armorAnimationNames[armorCount - 1]; without armour,
	/// animationNames[0] plays.
	/// </summary>
	void PlayAnimations() {
        DoPlayAnimations();
    }

    void DoPlayAnimations() {
		if (armorCount > 0) {
			UpdateArmor();
		}
		else {
			body.PlayAnim(animationNames[0]);
		}
	}
    
	void UpdateArmor() {
		// This repeats the caller's check, so a direct call with zero armour does nothing.
		if (armorCount > 0) {
			body.PlayAnim(armorAnimationNames[armorCount-1]);
		}
	}

}
