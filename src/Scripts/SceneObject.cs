/*
 * Manages a pooled scene piece. Init records its start position and parks it in SafeObjPool under
 * P_SCENE + idx. Dispose hides it and adds it back under that same key, and Reset restores the
 * recorded position.
 */
using NorvaDex.Utils;
using System;
using UnityEngine;

public class SceneObject : MonoBehaviour, IDisposable
{
    private Vector3 initPos;

    public int idx;

    public float sceneLength;

    void Awake()
    {
        this.enabled = false;
    }

    public void Init()
    {
        enabled = false;
        gameObject.SetActive(false);
        SafeObjPool<SceneObject>.Add(GlobalOld.P_SCENE + idx, this);
        initPos = transform.position;
    }

    public void Reset()
    {
        transform.position = initPos;
    }

    public void Dispose()
    {
        gameObject.SetActive(false);
        SafeObjPool<SceneObject>.Add(GlobalOld.P_SCENE + idx, this);
    }
}
