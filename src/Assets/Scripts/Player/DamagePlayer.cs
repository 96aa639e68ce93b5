/*
 * Damages the player through Idamageable once per trigger entry while its collider is enabled.
 * EnableDamageCollider and DIsableDamageCollider let callers open and close the hit window.
 */
using UnityEngine;

public class DamagePlayer : MonoBehaviour
{
    [SerializeField] private int damage;

    private Collider2D damageCollider;
    private void Awake()
    {
        damageCollider = GetComponent<Collider2D>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects tagged Player are hit, so other damageables such as enemies are ignored.
        if (collision.gameObject.TryGetComponent<Idamageable>(out Idamageable idamageable) && collision.tag == "Player")
        {
            idamageable.TakeDamage(damage);
        }
    }
    public void EnableDamageCollider()
    {
        damageCollider.enabled = true;
    }
    public void DIsableDamageCollider()
    {
        damageCollider.enabled = false;
    }
}
