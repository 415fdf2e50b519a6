/*
 * Input state shared with ButtonControl, which ramps inputValue toward maxValue while isPressed is
 * set; the enum lists four swipe directions plus None.
 */
using UnityEngine;

public class ControlInput : MonoBehaviour
{
    public float inputValue;
    [HideInInspector]
    public bool isPressed;

    public float maxValue = 1; // >0 maxValue while lbuttondown, <0 minValue while lbuttondown
    [HideInInspector]
    public GestureTouchDirection nowDirection = GestureTouchDirection.None;
    public enum GestureTouchDirection
    {
        Up,
        Down,
        Left,
        Right,
        None,
    }
}
