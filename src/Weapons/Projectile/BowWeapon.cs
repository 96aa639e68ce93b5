/*
 * Shoot spawns the arrow prefab at the bow's position and rotation, so the arrow flies where the
 * bow points, and passes on the bow's damage.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BowWeapon : MonoBehaviour
{
    [SerializeField]
    private int damage;

    [SerializeField]
    private GameObject arrow;

    private bool canAttack;
   
    public void Shoot()
    {
        GameObject projectile = Instantiate(arrow, transform.position, transform.rotation);
        projectile.GetComponent<Arrow>().Configure(damage);
    }
}
