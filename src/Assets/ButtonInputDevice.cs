/*
 * Holds a KeyCode and a ButtonControl, found on the same GameObject if unassigned; the first
 * Update disables the component, so no key is read.
 */
using UnityEngine;

public class ButtonInputDevice : MonoBehaviour {

	public ButtonControl input;

    public KeyCode keycode;

    void Start()
    {
        if(input == null)
        {
            input = gameObject.GetComponent<ButtonControl>();
        }
    }

	// Update is called once per frame
	void Update ()
    {
        enabled = false;
	}
}
