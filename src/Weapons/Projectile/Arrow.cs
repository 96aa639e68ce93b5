/*
 * Projectile that flies along its right axis at speedMove from Start and destroys itself after six
 * seconds. On touching an Idamageable tagged Enemy, it deals the damage set by Configure, shakes
 * the camera and is destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class Arrow : MonoBehaviour
{

    private int damage;

    [SerializeField]
    private float speedMove;

    private Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    void Start()
    {
        Destroy(gameObject, 6);
        Move();
    }

    public void Configure(int damage)
    {
        this.damage = damage;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if((collision.tag == "Enemy") && collision.TryGetComponent(out Idamageable i))
        {
            i.TakeDamage(damage);
            Camera.main.DOShakePosition(0.2f, 0.07f, 50);
            Destroy(gameObject);
        }

    }

    public void Move()
    {
        rb.linearVelocity = transform.right * speedMove;
    }
}
