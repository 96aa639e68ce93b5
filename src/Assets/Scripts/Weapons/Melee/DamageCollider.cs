/*
 * A melee hit box that starts disabled and, while enabled, damages anything tagged Enemy that has
 * an Idamageable component, then shakes the camera.
 */
using DG.Tweening;
using UnityEngine;

public class DamageCollider : MonoBehaviour
{
    Collider2D damageCollider;


    [SerializeField]
    private int damage;

    private void Awake()
    {
        damageCollider = GetComponent<Collider2D>();
        // Off from Awake, so the weapon deals no damage until EnableDamageCollider runs.
        DisableDamageCollider();
    }

    public void EnableDamageCollider()
    {
        damageCollider.enabled = true;
    }

    public void DisableDamageCollider()
    {
        damageCollider.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if((collision.tag == "Enemy") && collision.TryGetComponent(out Idamageable i))
        {
            i.TakeDamage(damage);
            Camera.main.DOShakePosition(0.2f, 0.07f, 50);
        }
    }

}
