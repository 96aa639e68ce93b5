/*
 * Moves the Rigidbody2D by easing its velocity toward direction times speedMovement with
 * SmoothDamp; currentVelocity carries SmoothDamp's state between calls, and smoothMovement is the
 * smoothing time.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{

    [HideInInspector]
    public Rigidbody2D rb;

    private Vector2 currentVelocity;

    [SerializeField]
    private float smoothMovement;

    [SerializeField]
    private float speedMovement;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void Move(Vector2 direction)
    {
        rb.linearVelocity = Vector2.SmoothDamp(rb.linearVelocity, direction * speedMovement, ref currentVelocity, smoothMovement);
    }
}
