// Stand-in for LeanTween (outside tweening library, not served by a package registry): a small
// working replacement with only the calls the scripts make. Its tweens advance with the frames,
// from a hidden component of its own that, as the library's, outlives scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    static int lastId;
    public int uniqueId = ++lastId;
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, passed;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(LTDescr tween)
    {
        if (!runner)
        {
            var go = new GameObject("LeanTween") { hideFlags = HideFlags.HideAndDontSave };
            runner = go.AddComponent<LeanTween>();
            DontDestroyOnLoad(go);
        }
        runner.tweens.Add(tween);
        return tween;
    }

    public static LTDescr delayedCall(float delayTime, Action callback) => Add(new LTDescr { time = delayTime, onComplete = callback });

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
        Add(new LTDescr { target = gameObject, from = gameObject.transform.position, to = to, time = time });

    public static bool isTweening(int uniqueId) => runner && runner.tweens.Exists(tween => tween.uniqueId == uniqueId);

    public static void cancel(int uniqueId)
    {
        if (runner)
            runner.tweens.RemoveAll(tween => tween.uniqueId == uniqueId);
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween))
                continue;
            tween.passed += Time.deltaTime;
            var done = Math.Min(1f, tween.passed / tween.time);
            if (tween.target)
                tween.target.transform.position = tween.from + (tween.to - tween.from) * done;
            if (done >= 1f)
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
