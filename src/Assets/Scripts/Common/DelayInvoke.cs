/*
 * Runs a callback after a delay in seconds, using coroutines on a single persistent DelayInvoke
 * object that delayDo creates on its first call. AddComponent runs Awake at once, which sets
 * instance before StartCoroutine needs it.
 */
using UnityEngine;
using System.Collections;
using System;

public class DelayInvoke : MonoBehaviour
{
    private static DelayInvoke instance;

    public static void delayDo(Action action, float delayTime)
    {
        if (!hasInit)
        {
            hasInit = true;

            GameObject go = new GameObject("DelayInvoke");
            go.AddComponent<DelayInvoke>();

            DontDestroyOnLoad(go);
        }

        instance.StartCoroutine(start(action, delayTime));
    }

    private static bool hasInit = false;

    void Awake()
    {
        this.enabled = false;
        instance = this;
    }

    public static IEnumerator start(Action action, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (action != null)
        {
            action();
        }
    }
}
