// Stand-in for Unity's Input System package (UnityEngine.InputSystem): actions bound to the controls that the
// host holds down through UnityEngine.Input. Written from the game's calls, not from Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem;

public class InputAction
{
    static List<InputAction> enabledActions = new List<InputAction>();
    public string name;
    List<string> bindings = new List<string>();
    Dictionary<string, string> parts = new Dictionary<string, string>();

    public event Action<CallbackContext> started;

    public InputAction(string name = null, string binding = null)
    {
        this.name = name;
        if (binding != null) bindings.Add(binding);
    }

    public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax { action = this };

    public void Enable()
    {
        if (!enabledActions.Contains(this)) enabledActions.Add(this);
    }

    public void Disable() => enabledActions.Remove(this);

    // The 2D vector of a composite's Up, Down, Left and Right parts; zero while the action is disabled.
    public TValue ReadValue<TValue>() where TValue : struct
    {
        Vector2 value = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));
        return (TValue)(object)(enabledActions.Contains(this) ? value.normalized : Vector2.zero);
    }

    float Part(string part) => parts.TryGetValue(part, out string path) && Input.held.Contains(path) ? 1 : 0;

    // Raises started for each enabled action whose control went down this frame.
    internal static void Poll()
    {
        foreach (InputAction action in enabledActions.ToArray())
        {
            if (action.bindings.Any(Input.pressed.Contains)) Engine.Safe(() => action.started?.Invoke(new CallbackContext()));
        }
    }

    public struct CallbackContext { }

    public struct CompositeSyntax
    {
        internal InputAction action;

        public CompositeSyntax With(string name, string binding)
        {
            action.parts[name] = binding;
            return this;
        }
    }
}
