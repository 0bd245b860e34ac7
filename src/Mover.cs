/*
 * Holds public speed, Rigidbody2D and movement vectors, with no behaviour of its own.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    public float Speed;
    public Rigidbody2D rb;
    public Vector2 moveDelta;
    public Vector2 movement;
 
}
