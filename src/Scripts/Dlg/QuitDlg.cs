/*
 * Quit confirmation built on ConfirmDlg. Its confirm button exits the application, cancel uses the
 * base cancel, and a third button calls RiseSdk ShowMore.
 */
using NorvaDex.Patterns;
using UnityEngine;

public class QuitDlg : ConfirmDlg {

    override protected void OnConfirm() {
		Hide();
	}

	protected void OnExit() {
		Application.Quit();
	}

	public override void OnBtnClick(GameObject obj) {
		switch(obj.name) {
		case "cancelBtn":
			OnCancel();
			break;
		case "confirmBtn":
			OnExit();
			break;
		case "moreBtn":
			RiseSdk.Instance.ShowMore();
			break;
		}
	}
}
