/*
 * Aims the weapon object at the mouse cursor every frame and mirrors it and the player sprite to
 * whichever side the cursor is on. Attack, used as an event handler, plays the weapon's Attack
 * animation. canAttack latches false after each swing and is reset through EnableAttack, which an
 * animator state exit or a weapon change calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAttack : MonoBehaviour
{

    private Inventory inventory;
    private bool canAttack = true;
    public GameObject Weapon;
    [SerializeField]
    private Animator currentWeaponAnimator;

    [HideInInspector]
    public DamageCollider damageCollider;


    private void Awake()
    {
        inventory = FindFirstObjectByType<Inventory>();
    }

    private void Update()
    {
        WeaponMouseFollowHandler();
        FaceDirectionHandler();
    }

    public void WeaponMouseFollowHandler()
    {
        // Cursor world position minus the weapon's x and y; z is dropped in the Vector2, so the
        // weapon turns only in the plane.
        Vector2 Direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - new Vector3(Weapon.transform.position.x, Weapon.transform.position.y);
        Weapon.transform.right = Direction;

        if (Direction.x > 0)
        {
            Weapon.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            // Flipping local y when aiming left keeps the sprite upright once transform.right
            // turns it past 90 degrees.
            Weapon.transform.localScale = new Vector3(1, -1, 1);
        }
    }

    public void FaceDirectionHandler()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x > transform.position.x)
        {
            sprite.flipX = false;
        }
        else
        {
            sprite.flipX = true;
        }
    }

    public void Attack(object sender, System.EventArgs e)
    {
        if(!canAttack)
        {
            return;
        }
        // No swing while the inventory is open, so clicks there do not attack.
        if(inventory.isOpen)
        {
            return;
        }

        damageCollider = Weapon.GetComponentInChildren<DamageCollider>();
        currentWeaponAnimator = Weapon.GetComponentInChildren<Animator>();
        if (currentWeaponAnimator)
        {
            currentWeaponAnimator.Play("Attack");
            canAttack = false;
        }
    }

    public void EnableAttack()
    {
        canAttack = true;
    }
}
