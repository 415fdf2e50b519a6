/*
 * Finds a sibling GravitySensorControl when none is assigned; its first Update disables the
 * component.
 */
using UnityEngine;

public class GravityInputDevice : MonoBehaviour {

    public GravitySensorControl input;
    public KeyCode keycode;

    void Start()
    {
        if (input == null)
        {
            input = GetComponent<GravitySensorControl>();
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
