/*
 * Holds constant keys for preferences and purchases. The chapter-level page key has a chapter
 * number appended by ScrollDots, and the score keys serve as prefixes.
 */
using UnityEngine;

public class Prefs {

    public const string PLAYERPREF_CHAPTERLEVELPAGE = "clp";
    public const string USERPREF_CHAPTERUNLOCKEDLEVELS = "chapterUnlock";
	public const string USERPREF_LEVELSCOREPREFIX = "score_ch";
    public const string USERPREF_HINTCOUNT = "hintcount";
    public const string USERPREF_UNLOCKLEVELS = "unlockL";
	public const string USERPREF_CHAPTERSCOREPREFIX = "chpscore";

    /// <summary>
    /// These are product identifiers for in-app purchases.
    /// </summary>
    public const string IAP_HINTS = "stupidninjasfree.10_hints";
    public const string IAP_UNLOCK = "stupidninjasfree.unlock_all_levels";


    /// <summary>
    /// The public key is held in five parts; how they are joined is not decided here.
    /// </summary>
    public const string IAP_PUBLIC_KEY1 = "YOUR_IAP_PUBLIC_KEY_PART1";
    public const string IAP_PUBLIC_KEY2 = "YOUR_IAP_PUBLIC_KEY_PART2";
    public const string IAP_PUBLIC_KEY3 = "YOUR_IAP_PUBLIC_KEY_PART3";
    public const string IAP_PUBLIC_KEY4 = "YOUR_IAP_PUBLIC_KEY_PART4";
    public const string IAP_PUBLIC_KEY5 = "YOUR_IAP_PUBLIC_KEY_PART5";
}
