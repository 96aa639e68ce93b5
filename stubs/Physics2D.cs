// Stand-in for Unity's 2D physics (UnityEngine): bodies moved by their velocity, circle colliders, trigger messages.
// Written from the game's calls, not from Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 linearVelocity;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
}

public static class Physics2D
{
    static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

    // Moves every body by its velocity, then sends OnTriggerEnter2D and OnTriggerExit2D where overlaps start and stop.
    public static void Simulate(float step = Engine.step)
    {
        foreach (Rigidbody2D body in Object.FindObjectsByType<Rigidbody2D>(FindObjectsSortMode.None))
        {
            // Moves each body by its velocity alone, with no gravity, unlike a dynamic body in
            // Unity.
            body.transform.position += (Vector3)body.linearVelocity * step;
        }
        var live = Object.FindObjectsByType<CircleCollider2D>(FindObjectsSortMode.None).Where(c => c.enabled).ToList();
        var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        for (int i = 0; i < live.Count; i++)
        {
            for (int j = i + 1; j < live.Count; j++)
            {
                CircleCollider2D a = live[i], b = live[j];
                Rigidbody2D body = a.attachedRigidbody;
                // A pair counts here even when neither collider has a Rigidbody2D, unlike Unity,
                // which needs one for trigger messages; the radius also ignores transform scale,
                // which Unity applies.
                if ((a.isTrigger || b.isTrigger) && (body is null || body != b.attachedRigidbody)
                    && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                {
                    now.Add((a, b));
                }
            }
        }
        foreach (var (a, b) in now.Except(touching).ToList()) Tell(a, b, "OnTriggerEnter2D");
        foreach (var (a, b) in touching.Except(now).ToList()) Tell(a, b, "OnTriggerExit2D");
        touching = now;
    }

    static void Tell(Collider2D a, Collider2D b, string message)
    {
        foreach (MonoBehaviour s in a.GetComponents<MonoBehaviour>().Where(s => s.gameObject)) s.Send(message, b);
        foreach (MonoBehaviour s in b.GetComponents<MonoBehaviour>().Where(s => s.gameObject)) s.Send(message, a);
    }
}
