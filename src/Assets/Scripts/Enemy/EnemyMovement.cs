/*
 * Chases the object named Player. Update recomputes the unit direction to it and drives the
 * animation, while FixedUpdate applies that direction as velocity. The isInteracting flag is set
 * for a timed window by an attack or by EnemyHealth's stun, and it zeroes velocity until Invoke
 * clears it.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    private Transform player;
    private Rigidbody2D rb;
    private Vector2 moveDirection;

    [SerializeField] private float speedMove;
    [SerializeField] private float distanceToAttack;
    [SerializeField] private float cooldownToAttack;

    private Animator animator;
    private bool isInteracting;
    private void Awake()
    {
        player = GameObject.Find("Player").transform;
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
    }
    private void Update()
    {
        if (!player) return;

        moveDirection = player.position - transform.position;
        // Normalized so the chase speed is always speedMove, whatever the distance.
        moveDirection = moveDirection.normalized;

        AnimationHandler();
    }

    private void FixedUpdate()
    {
        if (isInteracting)
        {
            rb.linearVelocity = Vector2.zero;
            return;
        }

        rb.linearVelocity = moveDirection * speedMove;
    }

    public void AnimationHandler()
    {
        if (rb.linearVelocity.magnitude > 0)
        {
            animator.SetBool("IsRunning", true);
        }
        else
        {
            animator.SetBool("IsRunning", false);
        }

        if (rb.linearVelocity.x > 0)
        {
            // Facing flips by mirroring X scale; at zero horizontal velocity the last facing is
            // kept.
            transform.localScale = Vector3.one;
        }
        else if (rb.linearVelocity.x < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        if (Vector3.Distance(player.transform.position, transform.position) < distanceToAttack)
        {
            // No new attack starts while already interacting, so attacks are spaced at least
            // cooldownToAttack seconds apart.
            if (isInteracting) return;

            EnableInteracting(cooldownToAttack);
            animator.SetTrigger("Attack");
        }
    }

    public void EnableInteracting(float timeToEnable)
    {
        isInteracting = true;
        // Overlapping calls each schedule a DisableInteracting, and the earliest one to fire
        // clears the flag.
        Invoke("DisableInteracting", timeToEnable);
    }

    public void DisableInteracting()
    {
        isInteracting = false;
    }
}
