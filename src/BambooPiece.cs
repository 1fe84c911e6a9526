/*
 * Declares a LevelSaveable subtype that adds nothing of its own.
 */
using UnityEngine;

public class BambooPiece : LevelSaveable {

}
