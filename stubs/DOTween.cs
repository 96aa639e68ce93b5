// Stand-in for DOTween (DG.Tweening): fades and shakes played over game time.
// Written from the game's calls, not from DOTween's code.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening;

public class Tween
{
    static List<Tween> running = new List<Tween>();
    Object target;
    float duration, elapsed;
    Action<float> apply;

    internal static void Start(Object target, float duration, Action<float> apply)
    {
        var tween = new Tween { target = target, duration = duration, apply = apply };
        if (duration <= 0) apply(1);
        else running.Add(tween);
    }

    internal static void Tick(bool kill = false)
    {
        foreach (Tween tween in running.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            if (!kill && tween.target) tween.apply(Math.Min(1, tween.elapsed / tween.duration));
            if (kill || !tween.target || tween.elapsed >= tween.duration) running.Remove(tween);
        }
    }
}

public static class ShortcutExtensions
{
    /// <summary>
    /// This returns nothing, while DOTween's DOFade returns the tween so that calls can be chained
    /// on it.
    /// </summary>
    public static void DOFade(this Image target, float endValue, float duration) =>
        Fade(target, () => target.color, c => target.color = c, endValue, duration);

    public static void DOFade(this TextMeshProUGUI target, float endValue, float duration) =>
        Fade(target, () => target.color, c => target.color = c, endValue, duration);

    static void Fade(Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
    {
        float from = get().a;
        Tween.Start(target, duration, k =>
        {
            Color c = get();
            c.a = from + (endValue - from) * k;
            set(c);
        });
    }

    static Dictionary<Transform, Vector3> shaking = new Dictionary<Transform, Vector3>();

    // Shakes `vibrato` times over the duration, dying down, and ends where it began, also when shakes overlap.
    public static void DOShakePosition(this Transform target, float duration, float strength, int vibrato)
    {
        Vector3 origin = shaking.TryGetValue(target, out Vector3 start) ? start : target.localPosition;
        shaking[target] = origin;
        Tween.Start(target, duration, k =>
        {
            float turn = k * vibrato * 2 * MathF.PI;
            // The path here is fixed by cosine and sine, not random as DOTween's shake is.
            target.localPosition = origin + new Vector3(MathF.Cos(turn), MathF.Sin(turn * 1.7f)) * (strength * (1 - k));
            if (k >= 1) shaking.Remove(target);
        });
    }

    public static void DOShakePosition(this Camera target, float duration, float strength, int vibrato) =>
        target.transform.DOShakePosition(duration, strength, vibrato);
}
