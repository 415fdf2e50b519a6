/*
 * Hint overlay whose Show slides a Hint child in from x 1500 to its first recorded position. It
 * then enables Update, which keeps setting parentEnabled back to true.
 */
using UnityEngine;

public class TouchToGoShow : BasePopupUI {
	static bool isSavedOriginalPos = false;
	static private Vector3 hintOriginalPos;
	
	private Transform hint;
	private bool startCountDown;

	override public void Show() {
		base.Show();
		// Update stays off until the slide finishes, so parentEnabled is left alone during it.
		enabled = false;
		Transform trans = this.transform;
		hint = trans.Find("Hint");
		if( isSavedOriginalPos == false ) {
			isSavedOriginalPos = true;
			hintOriginalPos = hint.position;
		}
		
		hint.position = new Vector3(1500, hintOriginalPos.y, 0);		
		Go.to(hint, 0.4f, new GoTweenConfig().position(hintOriginalPos).setEaseType(GoEaseType.BackOut).onComplete(delegate(AbstractGoTween c) {
			enabled = true;
			Vector3 pos = hint.transform.position;
			// The slide restores the saved position first, so every Show ends at the saved z minus
			// one.
			pos.z--;
			hint.transform.position = pos;
		}));
	}

	override public void Hide() {
		base.Hide();
	}

	void Update() {
		if( !parentEnabled ) {
			parentEnabled = true;
		}
	}
}
