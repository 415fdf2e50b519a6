/*
 * On Start, sets renderQueue on the shared material of this object's renderer and of each
 * descendant's renderer, recursing through children. Because sharedMaterial is changed, every
 * other object using those materials gets the same queue.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ControlParticle : MonoBehaviour
{
    public int renderQueue = 4000;
    void Start()
    {
        SetRenderQueue(transform);
    }

    void SetRenderQueue(Transform currentTransform)
    {
        if (currentTransform.GetComponent<Renderer>() != null && currentTransform.GetComponent<Renderer>().sharedMaterial != null)
        {
            Debug.Log("ok");
            currentTransform.GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
        }
        if(currentTransform.childCount != 0)
        {
            foreach (Transform _currentTransform in currentTransform)
            {
                SetRenderQueue(_currentTransform);
            }
        }

    }
}
