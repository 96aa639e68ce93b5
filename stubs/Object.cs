// Stand-in for the Unity engine core (UnityEngine): objects, components, hierarchy and their lifecycle.
// Written from the game's calls, not from Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }
    internal bool destroyed, dying;

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Only a GameObject is accepted, so a component throws here; Unity also accepts a component
    /// and keeps its GameObject.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.keep = true;

    public static void Destroy(Object obj, float t = 0)
    {
        if (!obj) return;
        obj.dying |= t <= 0;
        // Only GameObjects can be destroyed here, since a component fails the cast; Unity's
        // Destroy also removes a single component.
        Engine.doomed.Add(((GameObject)obj, Time.time + t));
    }

    public static GameObject Instantiate(GameObject original, Transform parent = null) => Copy(original, parent, null, default);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Copy(original, null, position, rotation);

    static GameObject Copy(GameObject original, Transform parent, Vector3? position, Quaternion rotation)
    {
        var map = new Dictionary<object, object>();
        GameObject copy = Clone(original, map);
        foreach (var pair in map)
        {
            for (Type t = pair.Key.GetType(); pair.Key is Component && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
                    }
                }
            }
        }
        copy.transform.SetParent(parent, false);
        if (position.HasValue)
        {
            copy.transform.position = position.Value;
            copy.transform.rotation = rotation;
        }
        if (copy.activeInHierarchy) Engine.Wake(copy.Active().ToList());
        return copy;
    }

    static GameObject Clone(GameObject original, Dictionary<object, object> map)
    {
        // The copy keeps the original's name, whereas Unity's Instantiate adds "(Clone)" to it.
        var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
        map[original] = copy;
        map[original.transform] = copy.transform;
        foreach (Component c in original.components.Skip(1))
        {
            map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
        }
        foreach (Transform child in original.transform.children)
        {
            Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
        }
        return copy;
    }

    static object Map(object value, Dictionary<object, object> map)
    {
        if (value is Object && map.TryGetValue(value, out object mapped)) return mapped;
        // Arrays are shared rather than copied, so the references inside them still point at the
        // original's objects; Unity gives the copy its own array with those references remapped.
        if (value is not IList list || value is Array) return value;
        var copy = (IList)Activator.CreateInstance(value.GetType());
        foreach (object item in list) copy.Add(Map(item, map));
        return copy;
    }

    public static T FindFirstObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

    public static T FindAnyObjectByType<T>() where T : Object => FindFirstObjectByType<T>();

    /// <summary>
    /// The sort mode is ignored here, unlike Unity, which sorts by instance ID when asked to.
    /// </summary>
    public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
        Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public enum FindObjectsSortMode { None, InstanceID }

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf { get; internal set; } = true;
    public Transform transform { get; }
    internal List<Component> components = new List<Component>();
    internal bool keep;

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)Attach(new Transform());
        Engine.objects.Add(this);
    }

    /// <summary>
    /// An object destroyed with no delay counts as inactive at once here, while in Unity it stays
    /// active until the end of the frame.
    /// </summary>
    public bool activeInHierarchy => activeSelf && !destroyed && !dying && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    internal Component Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

    public T GetComponentInChildren<T>()
    {
        if (!activeInHierarchy) return default;
        T found = GetComponent<T>();
        foreach (Transform child in transform.children)
        {
            if (found != null) break;
            found = child.gameObject.GetComponentInChildren<T>();
        }
        return found;
    }

    public T GetComponentInParent<T>()
    {
        T found = GetComponent<T>();
        return found != null || transform.parent is null ? found : transform.parent.gameObject.GetComponentInParent<T>();
    }

    // This object and every descendant that is active in the hierarchy with it.
    internal IEnumerable<GameObject> Active() => transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.Active()).Prepend(this);

    public void SetActive(bool value)
    {
        if (activeSelf == value) return;
        bool was = activeInHierarchy;
        if (was) Engine.Disable(Active().ToList());
        activeSelf = value;
        if (!was && activeInHierarchy && !Engine.loading) Engine.Wake(Active().ToList());
    }

    /// <summary>
    /// Only the plain name is matched; Unity's Find also accepts a path with slashes.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    internal bool awoken, started;
    static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

    // A message found by name on the most derived type first, private ones too; what it throws is printed.
    internal void Send(string message, params object[] args)
    {
        Type type = GetType();
        if (!messages.TryGetValue((type, message), out MethodInfo method))
        {
            for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
            {
                method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            messages[(type, message)] = method;
        }
        if (method != null) Engine.Safe(() => method.Invoke(this, args));
    }
}

public class Behaviour : Component
{
    [SerializeField] bool isEnabled = true;

    public bool enabled
    {
        get => isEnabled;
        set
        {
            if (isEnabled == value) return;
            isEnabled = value;
            if (awoken && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { owner = this, routine = routine };
        coroutine.Step();
        if (!coroutine.done) Engine.coroutines.Add(coroutine);
        return coroutine;
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null) routine.done = true;
    }

    public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

    IEnumerator Later(string methodName, float time)
    {
        yield return new WaitForSeconds(time);
        Send(methodName);
    }
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float wake;
    internal int frame;
    internal bool done;

    internal void Step()
    {
        frame = Engine.frame;
        Engine.Safe(() => done = !routine.MoveNext(), () => done = true);
        wake = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class ScriptableObject : Object
{
    /// <summary>
    /// Unity also runs Awake and OnEnable on a new ScriptableObject; this stub only constructs it.
    /// </summary>
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

public class CreateAssetMenu : Attribute
{
    public string fileName, menuName;
}
