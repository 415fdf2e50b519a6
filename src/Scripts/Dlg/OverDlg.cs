/*
 * Game-over popup that drops its panel in from above, then fills in the score, the high score and
 * the earned gold. Activating the score block adds that gold to LocalDB. An optional name field
 * submits the distance-based score to the local rank list. The buttons send facade notifications
 * for menu, restart and options.
 */
using UnityEngine;
using UnityEngine.UI;
using NorvaDex.Patterns;
using NorvaDex.Interfaces;

/// <summary>
/// Wraps the score block. Each assignment of true fills its texts and adds the run's gold to
/// LocalDB and saves, so the gold is banked again every time.
/// </summary>
class HighScore {
	public Transform trans;
	public HighScore(Transform trans){
		this.trans = trans;
	}
	public virtual bool active {
		set {
			trans.gameObject.SetActive(value);
			if (value) {
				GameUI gui = GameUI.Instance;
                trans.Find("HighScore").GetComponent<UnityEngine.UI.Text>().text = gui.HighScore.ToString();
                // The score is GameUIDistance times 1000, truncated. For example, 1.2345 becomes
                // 1234. Commit uses the same formula, so the shown and submitted scores agree.
                trans.Find("Score").GetComponent<UnityEngine.UI.Text>().text = ((int)(GameUI.Instance.GameUIDistance * 1000f)).ToString();
				int gold = (int)GameUI.Instance.GameUIGold;
				LocalDB.gold += gold;
				LocalDB.save();
                trans.Find("Gold").GetComponent<UnityEngine.UI.Text>().text = gold.ToString();
			}
		}
	}
}

public class OverDlg : BasePopupUI {

	public Transform panel;
	public Transform highScore;
	public Transform submitText;
	public Transform submit;
	private float panelWidth;

	private HighScore high = null;
	/// <summary>
	/// Static, so the resting position is captured once, on the first Show before any slide has
	/// moved the panel, and every instance shares it.
	/// </summary>
	static bool isInitPanelPos = false;
	static private Vector3 panelInitialPos;
	override public void Show () {
		RiseSdk.Instance.ShowAd("passlevel");

		panel.gameObject.SetActive(true);
		if (isInitPanelPos == false) {
			isInitPanelPos = true;
			panelInitialPos = panel.position;
		}
		
		submitText.gameObject.SetActive(true);
		submit.gameObject.SetActive(true);
		if (panelWidth <= 0) {
			panelWidth = panel.GetComponent<BoxCollider>().bounds.size.x;
		}

        if (high == null) {
            high = new HighScore(highScore);
        }
			
		// The panel starts off-screen at y 1400 and returns to its captured spot. base.Show and
		// the score fill wait for the onComplete callback.
		panel.position = new Vector3(0, 1400, 0);
		Go.to(panel, 0.3f, new GoTweenConfig().position(panelInitialPos).setEaseType(GoEaseType.BackOut).onComplete(c => {
			base.Show();
			high.active = true;
		}));
	}
	override public void Hide() {
		Go.to(panel, 0.3f, new GoTweenConfig().position(new Vector3(0, 1400, 0)));
		// base.Hide runs at once and does not wait for the upward slide.
		base.Hide();
	}

    public bool IsShow() {
		if (gameObject && gameObject.activeSelf)
			return true;
		else
			return false;
	}

	public void BtnOnClick(GameObject obj) {
        var fc = NorvaDex.Patterns.Facade.Instance;
		switch(obj.name) {
			case "Menu":
				Hide();
				RiseSdk.Instance.CloseBanner();
                fc.SendNotification("showMain");
			break;
			case "Restart":
				// Restart and Option deactivate the popup directly instead of calling Hide, so no
				// slide-out runs.
				gameObject.SetActive(false);
                fc.SendNotification("restartGame");
			break;
			case "Option":
				gameObject.SetActive(false);
                fc.SendNotification("showOption");
			break;
			case "Submit":
				Commit();
			break;
			case "Box":
				RiseSdk.Instance.ShowAd("custom");
				break;
		}
	}

	void Commit() {
		submitText.gameObject.SetActive(false);
		submit.gameObject.SetActive(false);

		string name = submitText.GetComponent<InputField>().text;
		// The placeholder text, an empty string or null all fall back to the configured default
		// player name.
		if (name == "Enter Name" || name == string.Empty || name == null) {
			name = Global.Instance.defaultPlayerName;
		}

		LocalDB.addScore(name, (int)(GameUI.Instance.GameUIDistance * 1000f));
		// The field goes back to the placeholder, which Commit treats as no name.
		submitText.GetComponent<InputField>().text = "Enter Name";
	}
}
