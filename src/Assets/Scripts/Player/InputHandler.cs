/*
 * Wraps the generated PlayerInput actions: Awake builds the action set and hooks the started phase
 * of Attack, Interact and Inventory to handlers that re-raise them as plain C# events, while
 * movement is polled through getMoveValue. OnEnable and OnDisable switch the action set on and off
 * along with the component.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputHandler : MonoBehaviour
{
    private PlayerInput Controls;



    public event EventHandler OnAttack;
    public event EventHandler OnInteract;
    public event EventHandler OnInventory;


    private void Awake()
    {
        // Created in Awake so Controls already exists when OnEnable, which Unity calls after Awake
        // on an active object, enables it.
        Controls = new PlayerInput();

        Controls.Player.Attack.started += OnAttackAction;
        Controls.Player.Interact.started += OnInteractAction;
        Controls.Player.Inventory.started += OnInventoryAction;
    }
    public Vector2 getMoveValue()
    {
        return Controls.Player.Move.ReadValue<Vector2>();
    }

    public void OnAttackAction(InputAction.CallbackContext context)
    {
        OnAttack?.Invoke(this, EventArgs.Empty);
    }

    public void OnInteractAction(InputAction.CallbackContext context)
    {
        OnInteract?.Invoke(this, EventArgs.Empty);
    }

    public void OnInventoryAction(InputAction.CallbackContext context)
    {
        OnInventory?.Invoke(this, EventArgs.Empty);
    }


    private void OnEnable()
    {
        Controls.Enable();
    }

    private void OnDisable()
    {
        Controls.Disable();
    }
}
