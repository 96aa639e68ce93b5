/*
 * Destroys the enemy GameObject once the sibling EnemyHealth raises its death event, subscribed
 * during Awake.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private EnemyHealth health;
    private EnemyMovement movement;

    private void Awake()
    {
        health = GetComponent<EnemyHealth>();
        movement = GetComponent<EnemyMovement>();

        health.OnEnemyDeath += Dead;
    }

    private void Dead()
    {
        Destroy(this.gameObject);
    }
}
