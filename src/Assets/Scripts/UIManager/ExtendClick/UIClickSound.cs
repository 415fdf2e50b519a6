using UnityEngine;

public class UIClickSound : MonoBehaviour
{
    public AudioClip playSound;
	
	/// <summary>
	/// Plays the assigned clip by name through AudioManager when OnClick is called; with no clip
	/// nothing plays.
	/// </summary>
	private void OnClick ()
    {
        if (playSound != null)
        {
            AudioManager.Instance.PlaySound(playSound.name, false);
        }
	}
}
