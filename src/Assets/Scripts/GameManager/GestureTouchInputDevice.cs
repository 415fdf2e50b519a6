/*
 * Looks up the sibling GestureTouchInputControl in Start; its first Update disables this
 * component, so no per-frame work follows.
 */
using UnityEngine;

public class GestureTouchInputDevice : MonoBehaviour
{
    private GestureTouchInputControl input;
    public ControlInput.GestureTouchDirection direction;

    public KeyCode keycode;

    void Start()
    {
        if (input == null)
        {
            input = GetComponent<GestureTouchInputControl>();
        }
    }
    /// <summary>
    /// 避免双重输入
    /// </summary>
    void Update()
    {
        enabled = false;
        return;
    }
}
