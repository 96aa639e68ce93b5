/*
 * Builds the player's input actions the way the Input System's generated class holds them. Move
 * reads W, A, S and D as one 2D vector through a composite binding, and Attack, Interact and
 * Inventory are bound to the left mouse button, E and I. Enable and Disable on the outer class
 * only pass through to the Player map, which switches all four actions on or off together.
 */
using UnityEngine.InputSystem;

// The class Unity's Input System generates from the game's input actions: the Player map, its actions and bindings.
public class PlayerInput
{
    public PlayerActions Player = new PlayerActions();

    public void Enable()
    {
        Player.Enable();
    }

    public void Disable()
    {
        Player.Disable();
    }

    public class PlayerActions
    {
        public InputAction Move = new InputAction("Move");
        public InputAction Attack = new InputAction("Attack", "<Mouse>/leftButton");
        public InputAction Interact = new InputAction("Interact", "<Keyboard>/e");
        public InputAction Inventory = new InputAction("Inventory", "<Keyboard>/i");

        public PlayerActions()
        {
            // Each With names one part of the composite and the key behind it: Right minus Left
            // gives x and Up minus Down gives y.
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }

        public void Enable()
        {
            Move.Enable();
            Attack.Enable();
            Interact.Enable();
            Inventory.Enable();
        }

        public void Disable()
        {
            Move.Disable();
            Attack.Disable();
            Interact.Disable();
            Inventory.Disable();
        }
    }
}
