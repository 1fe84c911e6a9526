/*
 * Drives the page-indicator dots for a scrolling level list and remembers the shown page per
 * chapter. It scrolls to the saved page one frame after being enabled, or to the page of the level
 * just played. Each frame it marks the dot of the snapped item and saves that item's index as the
 * page.
 */
using UnityEngine;
using System.Collections;

public class ScrollDots : MonoBehaviour {

	public UIScrollList scrollList;
	public PackedSprite[] dots;
	private GameObject snapItem;
	private GameObject lastSnapItem;
	public GameObject[] snapItems;

	void OnEnable() {
		StartCoroutine(GotoPage());
	}

	IEnumerator GotoPage() {
		// Waits one frame before reading and scrolling.
		yield return null;
		var page = PlayerPrefs.GetInt(Prefs.PLAYERPREF_CHAPTERLEVELPAGE + GameManager.loadedChapterNumber);
		if (GameManager.fromInGame) {
			// Integer division gives 20 levels per page. For example, level index 45 opens page 2.
			page = GameManager.loadedLevelIndex/20;
			GameManager.fromInGame = false;
		}
		scrollList.ScrollToItem(page, 0.001f);
	}

    // Update is called once per frame
    void Update() {
		if (scrollList.SnappedItem == null) {
			// With nothing snapped, the first item counts as the current page.
			snapItem = snapItems[0];
		}
		else {
			snapItem = scrollList.SnappedItem.gameObject;
		}

		// Dots and the saved page change only when the snapped item changes. dots needs at least
		// as many entries as snapItems.
		if (snapItem != lastSnapItem) {
			for (var i = 0; i < snapItems.Length; i++) {
				if (snapItem == snapItems[i]) {
                    PlayerPrefs.SetInt(Prefs.PLAYERPREF_CHAPTERLEVELPAGE + GameManager.loadedChapterNumber,i);
					dots[i].PlayAnim("on");
				} else {
					dots[i].PlayAnim("off");
				}
			}
			lastSnapItem = snapItem;
		}
	}
}
