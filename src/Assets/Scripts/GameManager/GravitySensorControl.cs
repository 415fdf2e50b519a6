/*
 * Maps sideways device tilt each physics step onto two other ControlInput objects, one per side,
 * and offers pointer handlers that mark a given control pressed. Only the side being tilted toward
 * gets a value; the other is zeroed.
 */
using UnityEngine;

public class GravitySensorControl : ControlInput {
    public ControlInput leftInput;
    public ControlInput rightInput;
    public float deltaPerSecond = 0.5f;
    public bool simulate = true;

    /// <summary>
    /// With simulate off, a press jumps straight to maxValue and a release drops to 0; with
    /// simulate on, only the flag changes.
    /// </summary>
    public void OnPointerDown(GravitySensorControl mainInput)
    {
        mainInput.isPressed = true;
        if (!simulate)
        {
            mainInput.inputValue = mainInput.maxValue;
        }
    }
    public void OnPointerUp(GravitySensorControl mainInput)
    {
        mainInput.isPressed = false;
        if (!simulate)
        {
            mainInput.inputValue = 0;
        }
    }

    void FixedUpdate()
    {
        UpdateGravitySensor();
    }

    private void UpdateGravitySensor()
    {
        if (Input.acceleration.x > 0.01)
        {
            // Scaled so a tilt equal to maxGravitySensorAngle reaches maxValue: maxValue 1, angle
            // 0.5, x 0.3 gives 0.6, while x 0.7 gives 1.4 and is clamped to 1. The clamp follows
            // maxValue's sign.
            rightInput.inputValue = Input.acceleration.x * (rightInput.maxValue / Global.Instance.maxGravitySensorAngle);
            if ((rightInput.maxValue > 0 && rightInput.inputValue > rightInput.maxValue) || (rightInput.maxValue < 0 && rightInput.inputValue < rightInput.maxValue))
            {
                rightInput.inputValue = rightInput.maxValue;
            }
            leftInput.inputValue = 0;
        }
        else if (Input.acceleration.x < -0.01)
        {
            leftInput.inputValue = -Input.acceleration.x * (leftInput.maxValue / Global.Instance.maxGravitySensorAngle);
            if ((leftInput.maxValue > 0 && leftInput.inputValue > leftInput.maxValue) || (leftInput.maxValue < 0 && leftInput.inputValue < leftInput.maxValue))
            {
                leftInput.inputValue = leftInput.maxValue;
            }
            rightInput.inputValue = 0;
        }
        else
        {
            // In the ±0.01 dead zone a side is zeroed only if not pressed, so a held pointer keeps
            // its value.
            if (!leftInput.isPressed) leftInput.inputValue = 0;
            if (!rightInput.isPressed) rightInput.inputValue = 0;
        }
    }
}
