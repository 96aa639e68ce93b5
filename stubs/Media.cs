// Stand-in for Unity's rendering, camera, legacy input and sound (UnityEngine). There is no screen or speaker
// here: what would be drawn is read by the host's `show`, what would play is printed.
// Written from the game's calls, not from Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class SpriteRenderer : Component
{
    public bool flipX;
}

// An orthographic camera whose screen units are world units, measured from the camera.
public class Camera : Behaviour
{
    public static Camera main => Object.FindObjectsByType<Camera>(FindObjectsSortMode.None).FirstOrDefault(c => c.tag == "MainCamera");

    public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x + transform.position.x, position.y + transform.position.y);
}

public enum KeyCode { Escape }

// The keyboard and mouse, as the host sets them: controls are named by their Input System paths.
public static class Input
{
    public static Vector3 mousePosition;
    internal static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();

    public static void SetControl(string path, bool down)
    {
        if (down && held.Add(path)) pressed.Add(path);
        if (!down) held.Remove(path);
    }

    public static bool GetKeyDown(KeyCode key) => pressed.Contains("<Keyboard>/" + key.ToString().ToLowerInvariant());
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);
}

public class ParticleSystem : Component
{
    public void Play() => Console.WriteLine($"vfx: {name} at {transform.position}");
}
