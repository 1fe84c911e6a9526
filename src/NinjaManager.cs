/*
 * Turns touch input into swipes that kill ninjas. Update counts down a cooldown after each hit
 * and, only while the static swipeActive is set, passes every touch to ProcessTouch. ProcessTouch
 * feeds the SwipeDirDetector, moves the trail, and linecasts from the last recorded touch position
 * to the current one. A Ninja hit by that linecast gets NinjaSwiped with the segment vector and
 * the last direction the detector reported through onSwipe.
 */
using UnityEngine;

public class NinjaManager : MonoBehaviour {
    public TouchTrail touchTrail;
    /// <summary>
    /// This is set when a touch begins and cleared only when the cooldown ends. After a hit, later
    /// Moved phases of the same touch fail the check below until a new touch begins, so one touch
    /// can hit only once.
    /// </summary>
    private bool trailOn = false;
    private float endTrailTime = 0.0f;

    SwipeDirDetector swipe = new SwipeDirDetector();
    Vector3 lastTouchPosition = Vector3.zero;
    /// <summary>
    /// Only bit 9 is set, so the linecast can hit only colliders on layer 9.
    /// </summary>
    int rayMask = 1 << 9;
    RaycastHit hit;
    Ninja hitNinja;
    SwipeDirection lastSwipeDir;
    [HideInInspector]
    public static GameObject helpSwipe = null;
    public static bool swipeActive = false;
	// Use this for initialization
	void Start () {
        swipe.onSwipe += new SwipeDirDetector.SwipeDirDetectorDetectedSwipe(SwipeDetectorDetectedSwipe);
    }

    void OnDestroy() {
        // Unsubscribing stops the detector from keeping a handler on a destroyed manager.
        swipe.onSwipe -= SwipeDetectorDetectedSwipe;
    }
	
	// Update is called once per frame
	void Update () {
        // endTrailTime is the 0.5 s cooldown set after a hit. While it is above zero no linecast
        // runs, and when it reaches zero the trail is switched off.
        if (endTrailTime > 0.0f) {
            endTrailTime -= Time.deltaTime;
            if (endTrailTime <= 0.0f) {
                trailOn = false;
            }
        }
        if (swipeActive) {
            if (Input.touchCount > 0) {
                for (int i = 0; i < Input.touchCount; i++) {
                    var touch = Input.GetTouch(i);
                    ProcessTouch(touch);
                }
            }
        }
	}

    void ProcessTouch(Touch touch) {
        if (touch.phase == TouchPhase.Began) {
            lastTouchPosition = touch.position;
            swipe.onTouchBegan(touch);
            trailOn = true;
        }
        else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
            swipe.onTouchMoved(touch);
        }
        if ((trailOn && touch.phase == TouchPhase.Moved) || touch.phase == TouchPhase.Began) {
            // The trail follows Input.mousePosition at z -10, while the linecast uses the touch
            // positions flattened to z 0.
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = -10;
            touchTrail.SetTrailPosition(mousePos);
            if (trailOn && endTrailTime <= 0.0f) {                
                var pos = Camera.main.ScreenToWorldPoint(touch.position);
                Vector3 lastPos = Camera.main.ScreenToWorldPoint(lastTouchPosition);
                pos.z = 0.0f;
                lastPos.z = 0.0f;
                if (Physics.Linecast(pos, lastPos, out hit, rayMask)) {
                    hitNinja = hit.collider.gameObject.GetComponent<Ninja>();
                    if (hitNinja) {
						InGameHUD.SwipeUsed();
                        hitNinja.NinjaSwiped(Vector3.zero, hitNinja.transform.position, pos - lastPos, lastSwipeDir);
                        endTrailTime = 0.5f;
                        if (helpSwipe) {
                            Destroy(helpSwipe);
                            helpSwipe = null;
                        }
                    }
                }
            }
            // The next segment starts where this one ended, because the position is updated only
            // on Began or on a moved touch with the trail on.
            lastTouchPosition = touch.position;
        }
    }

    public void SwipeDetectorDetectedSwipe(SwipeDirDetector sender,SwipeDirection swipeDir) {
        lastSwipeDir = swipeDir;
    }
}
