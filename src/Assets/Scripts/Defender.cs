/*
 * Adds nothing to Enemy, so it moves, melees and takes damage identically.
 */
using UnityEngine;

public class Defender : Enemy
{

}
