/*
 * A ThrowingStar subtype with no members of its own, which Ninja tests for by type.
 */
using UnityEngine;

public class Pick : ThrowingStar {

}
