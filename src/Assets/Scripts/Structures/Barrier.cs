/*
 * A Structure with nothing added; Box finds it by the Barrier tag for repairs.
 */
using UnityEngine;

public class Barrier : Structure
{
    
}
