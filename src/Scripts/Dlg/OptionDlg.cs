/*
 * Options panel that loads three saved LocalDB settings (gravity sensor, music volume and sound
 * volume) into sliders when shown. It writes each slider change back to LocalDB, and volume
 * changes reach the AudioManager immediately. The Back button hands control to the main menu, the
 * pause flow or the game-over flow, depending on which parent holds the panel.
 */
using UnityEngine;
using NorvaDex.Patterns;

public class OptionDlg : BaseUI {
    public UnityEngine.UI.Slider musicVolumeSlider;
    public UnityEngine.UI.Slider soundVolumeSlider;
    public UnityEngine.UI.Slider gravitySensorSlider;

    private AudioManager audioManager;

    void Update () {
    }

    void Awake() {
        // Per-frame Update calls are switched off. The AudioManager is cached here, so Show and
        // the slider handlers need Awake to have run first.
        enabled = false;
        audioManager = AudioManager.Instance;
    }
	
	/// <summary>
	/// Visibility follows the GameObject's active flag, not the component's enabled flag.
	/// </summary>
	override protected bool selfEnabled {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }

	}

	public override void Show() {
		base.Show ();
		// Sliders are filled from LocalDB, and the stored volumes are pushed to the AudioManager
		// directly instead of relying on slider events.
		gravitySensorSlider.value = LocalDB.gravitySensor;
		musicVolumeSlider.value = LocalDB.musicVolume;
		audioManager.SetMusicVolume(LocalDB.musicVolume);
		soundVolumeSlider.value = LocalDB.soundVolume;
		audioManager.SetSoundVolume(LocalDB.soundVolume);
	}

	public void BtnOnClick(GameObject obj) {
        var fc = NorvaDex.Patterns.Facade.Instance;
        switch(obj.name) {
            case "Back":
                // The same panel sits under two parents, and the parent's name picks the
                // notification. Under GameDlg, a finished game returns to the game-over flow and
                // any other state returns to pause.
                if (transform.parent.name == "MainUI") {
                    fc.SendNotification("showMain");
                }
                if (transform.parent.name == "GameDlg") {
                    if (Game.Instance.NowGameState == Game.GameState.Over) {
                        fc.SendNotification("gameOver");
                    } else {
                        fc.SendNotification("pauseGame");
                    }
                }
				Hide();
				break;
            case "Rate":
                fc.SendNotification("showRate", this.gameObject);
			break;
		}
	}

	public void OnSliderChangeGravitySensor() {
		var value = gravitySensorSlider.value;
		// Gravity sensitivity is only stored; no save call or notification follows here.
		LocalDB.gravitySensor = value;
	}

	public void OnSliderChangeMusicVolume() {
		var value = musicVolumeSlider.value;
		LocalDB.musicVolume = value;
        audioManager.SetMusicVolume(value);

  	}

	public void OnSliderChangeSoundVolume() {
        var fc = NorvaDex.Patterns.Facade.Instance;
		var value = soundVolumeSlider.value;
		LocalDB.soundVolume = value;
        audioManager.SetSoundVolume(value);
        // A sound change also goes out as changeSoundVolume for any listener, which music changes
        // do not.
        fc.SendNotification("changeSoundVolume");
	}

}
