using UnityEngine;

/// <summary>The player's stand-in for a scene's inspector wiring: a click (or a slider's change) calls
/// target.method, with the clicked object where the method takes one.</summary>
public class UIEvent : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;

    public void Fire()
    {
        Engine.Send(target, method, gameObject);
    }
}
