/*
 * Turns pointer presses into a ramping input value on a target ControlInput, which defaults to
 * this component. While pressed, Update moves inputValue toward maxValue at deltaPerSecond per
 * second; once released, it moves back to zero. With simulate off, the pointer handlers jump
 * straight to the end value and the ramp has nothing left to do.
 */
using UnityEngine;

public class ButtonControl : ControlInput
{
    public void OnPointerDown()
    {
        mainInput.isPressed = true;
        if(!simulate)
        {
            mainInput.inputValue = mainInput.maxValue;
        }
    }

    public void OnPointerUp()
    {
        mainInput.isPressed = false;
        if(!simulate)
        {
            mainInput.inputValue = 0;
        }
    }


    public ControlInput mainInput;

    public float deltaPerSecond = 0.5f;

    public bool simulate = true;

    void Start()
    {
        if(mainInput == null)
        {
            mainInput = this;
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if(mainInput.isPressed)
        {
            // Sign(maxValue) also lets the ramp head toward a negative limit. For example,
            // maxValue -1 with deltaPerSecond 0.5 lowers the value by 0.5 per second until it is
            // clamped at -1.
            mainInput.inputValue += Mathf.Sign(mainInput.maxValue) * deltaPerSecond * Time.deltaTime;

            if (mainInput.maxValue > 0 && mainInput.inputValue > mainInput.maxValue
                || mainInput.maxValue < 0 && mainInput.inputValue < mainInput.maxValue)
            {
                mainInput.inputValue = mainInput.maxValue;
            }
        }
        else
        {
            // A release ramps back at the same rate, and the value is clamped at zero from
            // whichever side it approaches.
            mainInput.inputValue -= Mathf.Sign(mainInput.maxValue) * deltaPerSecond * Time.deltaTime;

            if(mainInput.maxValue > 0 && mainInput.inputValue < 0
                || mainInput.maxValue < 0 && mainInput.inputValue > 0)
            {
                mainInput.inputValue = 0;
            }
        }
    }

}
