/*
 * Pause menu that sets the global pause flag and slides its buttons in from the left, each one
 * later than the last. Button clicks become facade notifications for resume, restart, menu and
 * options, or a RiseSdk ShowMore call. Resting positions are recorded on the first Show and used
 * as slide targets after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvaDex.Patterns;


public class PauseDlg : BasePopupUI {
	public List<Transform> btns;
	private List<Vector3> originPositions;
	
	void Awake() {
		enabled = false;
	}

	override protected bool selfEnabled {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

    public bool IsShow() {
		if ( gameObject && gameObject.activeSelf )
			return true;
		else
			return false;
	}

	override public void Show() {
		Global.m_gamePause = true;
		// Recorded only once, because later Shows move the buttons off-screen before reading
		// positions. The btns list must keep its order and size after that.
		if( originPositions == null ) {
			originPositions = new List<Vector3>();
			foreach (var trans in btns) {
				originPositions.Add(trans.position);
			}
		}
		int idx = 0;
        foreach (var trans in btns) {
            Vector3 targetPos = originPositions[idx];
			// Each later button starts further left and takes longer. Index 0 starts 1000 units
			// left over 0.3 s, and index 2 starts 2000 left over 0.5 s.
			targetPos.x -= 1000 + 500 * idx;
			trans.position = targetPos;
			Go.to(trans, 0.3f + 0.1f * idx, new GoTweenConfig().position(originPositions[idx]));
			idx++;
		}
		base.Show();
	}

	override public void Hide() {
		// Hiding is instant, with no slide-out.
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Slides each button 1000 units left of its resting spot, starting one every 0.1 s. The dialog
	/// is deactivated only when the last button's slide completes.
	/// </summary>
	IEnumerator _Hide() {
		int i = 0;
		foreach (var trans in btns) {
			Vector3 pos = originPositions[i];
			pos.x -= 1000;
			if( i == btns.Count - 1 ) {
				Go.to(trans, 0.2f, new GoTweenConfig().position(pos)
				      .onComplete(c => gameObject.SetActive(false)));
			}
			else {
				Go.to(trans, 0.2f, new GoTweenConfig().position(pos));
			}
			yield return new WaitForSeconds(0.1f);
			i++;
		}
	}
	
	public void BtnOnClick(GameObject obj) {
        var fc = NorvaDex.Patterns.Facade.Instance;
		switch(obj.name) {
			case "Resume":
				// Resume and Restart clear the pause flag; Menu and Option leave it set.
				Global.m_gamePause = false;
				Hide();
                fc.SendNotification("resumeGame");
			break;
			case "Menu":
				// Deactivates the parent object, which takes this dialog and its siblings down
				// with it.
				this.transform.parent.gameObject.SetActive (false);
				RiseSdk.Instance.CloseBanner();
                fc.SendNotification("showMain");
			break;
			case "Restart":
				Global.m_gamePause = false;
				Hide();
                fc.SendNotification("restartGame");
			break;
			case "Option":
				gameObject.SetActive (false);
                fc.SendNotification("showOption");
			break;
			case "More":
				RiseSdk.Instance.ShowMore();
			break;
		}
	}
}
