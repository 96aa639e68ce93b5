// Stand-in for Unity's Animator (UnityEngine): named states with a length, animation events and state behaviours.
// Written from the game's calls, not from Unity's code.
using System.Collections.Generic;

namespace UnityEngine;

// A state as the scene's animator controller defines it.
public class AnimatorState
{
    public string name;
    public float length;
    public List<(float time, string method)> events = new List<(float, string)>();
    public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
}

public class Animator : Behaviour
{
    public List<AnimatorState> states = new List<AnimatorState>();
    public string state { get; private set; } = "Idle";
    float time;
    Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void Play(string stateName)
    {
        state = stateName;
        time = 0;
    }

    public void SetTrigger(string name) => Play(name);

    public void SetBool(string name, bool value) => bools[name] = value;

    public bool GetBool(string name) => bools.GetValueOrDefault(name);

    // Plays the current state on: its events at their time, then its behaviours' OnStateExit and back to Idle.
    internal void Tick()
    {
        AnimatorState current = states.Find(s => s.name == state);
        if (current == null) return;
        float from = time;
        time += Time.deltaTime;
        foreach (var (at, method) in current.events)
        {
            if (at < from || at >= time) continue;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) script.Send(method);
        }
        if (time < current.length || state != current.name) return;
        state = "Idle";
        foreach (StateMachineBehaviour behaviour in current.behaviours) Engine.Safe(() => behaviour.OnStateExit(this, default, 0));
    }
}

public struct AnimatorStateInfo { }

public class StateMachineBehaviour : ScriptableObject
{
    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
}
