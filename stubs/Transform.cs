// Stand-in for Unity's Transform (UnityEngine): the hierarchy, world position, a 2D rotation and scale.
// Written from the game's calls, not from Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    [SerializeField] internal float angle;
    internal List<Transform> children = new List<Transform>();

    public Transform parent { get; private set; }
    public Transform root => parent is null ? this : parent.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public int GetSiblingIndex() => parent is null ? 0 : parent.children.IndexOf(this);
    /// <summary>
    /// Rotation here is one angle in degrees about the z axis, summed up the hierarchy; Unity's
    /// Transform keeps a full 3D rotation.
    /// </summary>
    float worldAngle => angle + (parent is null ? 0 : parent.worldAngle);

    public Vector3 position
    {
        get => parent is null ? localPosition : parent.TransformPoint(localPosition);
        set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => new Quaternion { angle = worldAngle };
        set => angle = value.angle - (parent is null ? 0 : parent.worldAngle);
    }

    public Vector3 right
    {
        get => Turn(new Vector3(1, 0), worldAngle);
        set => rotation = new Quaternion { angle = MathF.Atan2(value.y, value.x) * 180 / MathF.PI };
    }

    static Vector3 Turn(Vector3 v, float degrees)
    {
        float r = degrees * MathF.PI / 180;
        return new Vector3(v.x * MathF.Cos(r) - v.y * MathF.Sin(r), v.x * MathF.Sin(r) + v.y * MathF.Cos(r), v.z);
    }

    /// <summary>
    /// Scales the point by this transform's own localScale only, so ancestors' scales do not
    /// compound as they do in Unity's world matrix.
    /// </summary>
    Vector3 TransformPoint(Vector3 p) => position + Turn(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z), worldAngle);

    Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = Turn(p - position, -worldAngle);
        return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z);
    }

    public void SetParent(Transform newParent, bool worldPositionStays = true)
    {
        if (newParent == parent) return;
        Vector3 world = position;
        Quaternion turn = rotation;
        Transform old = parent;
        old?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        if (worldPositionStays)
        {
            position = world;
            rotation = turn;
        }
        old?.ChildrenChanged();
        newParent?.ChildrenChanged();
    }

    public void SetAsLastSibling()
    {
        parent?.children.Remove(this);
        parent?.children.Add(this);
    }

    internal void ChildrenChanged()
    {
        foreach (MonoBehaviour script in GetComponents<MonoBehaviour>().Where(s => s.awoken && !gameObject.destroyed))
        {
            script.Send("OnTransformChildrenChanged");
        }
    }
}
