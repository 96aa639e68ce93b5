/*
 * Drives the player character by wiring input events to attack, inventory toggling and
 * interaction, and keeps input and attack off until the game manager signals the start. Each
 * frame, Update reads the move vector and sets animator flags from it. FixedUpdate then normalizes
 * that same vector and passes it to movement. Trigger callbacks track the interactable the player
 * currently overlaps, and the interact input acts on it.
 */
using UnityEngine;


public class Player : MonoBehaviour
{
    private PlayerMovement playerMove;
    private InputHandler inputHandler;
    private PlayerAttack playerAttack;
    private Vector2 moveDirection;

    private Animator animator;

    private SpriteRenderer sprite;

    private Inventory Inventory;

    [SerializeField]
    private IInteractable currentInteraction;
    private void Awake()
    {
        inputHandler = GetComponent<InputHandler>();
        playerMove = GetComponent<PlayerMovement>();
        playerAttack = GetComponent<PlayerAttack>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        Inventory = FindFirstObjectByType<Inventory>();
        inputHandler.OnAttack += playerAttack.Attack;
        inputHandler.OnInventory += OpenAndCloseInventory;
        inputHandler.OnInteract += InteractHandler;
    }

    private void Start()
    {
        GameManager.instance.OnStartGame += StartGame;

        // Both stay off until StartGame runs from the game manager's start event.
        inputHandler.enabled = false;
        playerAttack.enabled = false;
    }

    public void StartGame()
    {
        inputHandler.enabled = true;
        playerAttack.enabled = true;
    }

    private void OnDisable()
    {
        GameManager.instance.OnStartGame -= StartGame;
    }
    private void Update()
    {
        AnimationsHandler();
    }

    public void OpenAndCloseInventory(object sender, System.EventArgs e)
    {
        Inventory.ToggleInventory();
    }
    public void AnimationsHandler()
    {
        moveDirection = inputHandler.getMoveValue();
        //Correr.
        if(moveDirection.x > 0)
        {
            if(sprite.flipX)
            {
                animator.SetBool("IsRunning", true);
                animator.SetBool("Forward", false);
            }
            else
            {
                animator.SetBool("IsRunning", true);
                animator.SetBool("Forward", true);
            }
        }
        else
        {
            if(sprite.flipX)
            {
                animator.SetBool("IsRunning", true);
                animator.SetBool("Forward", true);
            }
            else
            {
                animator.SetBool("IsRunning", true);
                animator.SetBool("Forward", false);
            }
        }
        //Idle
        if(moveDirection.magnitude == 0)
        {
            animator.SetBool("IsRunning", false);
        }
       
    }

    private void InteractHandler(object sender, System.EventArgs e)
    {
        if(currentInteraction == null)
        {
            return;
        }
        currentInteraction.Interact();
    }
    private void FixedUpdate()
    {
        // Normalizing keeps diagonal speed equal to straight speed, and a zero vector stays zero.
        playerMove.Move(moveDirection.normalized);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.TryGetComponent(out IInteractable interaction))
        {
            currentInteraction = interaction;
            PopUpManager.instance.ShowInteractText();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Only clears when leaving the tracked interactable, so exiting an older overlap does not
        // drop a newer one.
        if(collision.TryGetComponent(out IInteractable interaction) && interaction == currentInteraction)
        {
            PopUpManager.instance.HideInteractText();
            currentInteraction = null;
        }
    }
}
