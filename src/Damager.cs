/*
 * Subclass of Mover that adds no members of its own.
 */
using UnityEngine;

public class Damager : Mover
{

}
