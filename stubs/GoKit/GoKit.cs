// A small working replacement for the GoKit tween library, written from its callers: a tween takes its target's
// property from where it is to the end value over its duration, on the engine's frames, eased, then completes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GoEaseType { Linear, CubicIn, CubicOut, BackOut, BounceOut }

public enum GoShakeType { Position }

public class AbstractGoTween
{
    internal Action<AbstractGoTween> onComplete;

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete) { this.onComplete = onComplete; }
}

public class GoTween : AbstractGoTween
{
    internal Transform target;
    internal float duration, elapsed;
    internal GoTweenConfig config;
    Vector3 from, shakeOrigin;

    internal void Begin()
    {
        if (config.property != null) from = Get();
        if (config.shakeMagnitude.HasValue) shakeOrigin = config.shakeLocal ? target.localPosition : target.position;
        onComplete = config.complete;
    }

    Vector3 Get()
    {
        switch (config.property)
        {
            case "position": return target.position;
            case "localPosition": return target.localPosition;
            default: return target.localScale;
        }
    }

    void Set(Vector3 v)
    {
        switch (config.property)
        {
            case "position": target.position = v; break;
            case "localPosition": target.localPosition = v; break;
            default: target.localScale = v; break;
        }
    }

    /// <summary>Advances the tween; true once it has completed.</summary>
    internal bool Advance(float dt)
    {
        elapsed += dt;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        if (config.property != null) Set(from + (config.end - from) * GoTweenConfig.Ease(config.easeType, t));
        if (config.shakeMagnitude.HasValue)
        {
            Vector3 m = config.shakeMagnitude.Value, jiggle = t < 1
                ? new Vector3(UnityEngine.Random.Range(-m.x, m.x), UnityEngine.Random.Range(-m.y, m.y), UnityEngine.Random.Range(-m.z, m.z))
                : Vector3.zero;
            if (config.shakeLocal) target.localPosition = shakeOrigin + jiggle; else target.position = shakeOrigin + jiggle;
        }
        return t >= 1;
    }
}

public class GoTweenConfig
{
    internal string property;
    internal Vector3 end;
    internal Vector3? shakeMagnitude;
    internal bool shakeLocal;
    internal GoEaseType easeType = GoEaseType.Linear;
    internal Action<AbstractGoTween> complete;

    /// <summary>
    /// isRelative is ignored here and the end value is always absolute, whereas GoKit with
    /// isRelative set adds it to the starting value.
    /// </summary>
    public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { property = "position"; end = endValue; return this; }
    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { property = "localPosition"; end = endValue; return this; }
    public GoTweenConfig scale(float endValue, bool isRelative = false) { property = "scale"; end = Vector3.one * endValue; return this; }
    /// <summary>
    /// shakeType and frameMod are ignored and the jiggle is redrawn every frame, whereas GoKit uses
    /// frameMod to shake only on every so many frames.
    /// </summary>
    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
    {
        this.shakeMagnitude = shakeMagnitude;
        shakeLocal = useLocalProperties;
        return this;
    }
    public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { complete = onComplete; return this; }

    internal static float Ease(GoEaseType type, float t)
    {
        switch (type)
        {
            case GoEaseType.CubicIn: return t * t * t;
            case GoEaseType.CubicOut: t -= 1; return t * t * t + 1;
            case GoEaseType.BackOut: { const float s = 1.70158f; t -= 1; return t * t * ((s + 1) * t + s) + 1; }
            case GoEaseType.BounceOut:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            default: return t;
        }
    }
}

/// <summary>Runs the tweens in its Update, on an object kept across scenes, as GoKit does.</summary>
public class Go : MonoBehaviour
{
    static Go instance;
    static readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(Transform target, float duration, GoTweenConfig config)
    {
        if (instance == null)
        {
            tweens.Clear();
            var go = new GameObject("GoKit");
            instance = go.AddComponent<Go>();
            DontDestroyOnLoad(go);
        }
        var tween = new GoTween { target = target, duration = duration, config = config };
        tween.Begin();
        tweens.Add(tween);
        return tween;
    }

    public static void killAllTweensWithTarget(object target)
    {
        tweens.RemoveAll(t => (object)t.target == target);
    }

    void Update()
    {
        foreach (GoTween tween in tweens.ToList())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.target == null) { tweens.Remove(tween); continue; }
            if (tween.Advance(Time.deltaTime))
            {
                tweens.Remove(tween);
                if (tween.onComplete != null) tween.onComplete(tween);
            }
        }
    }
}
