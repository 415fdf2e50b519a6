using UnityEngine;
using NorvaDex.Patterns;

/// <summary>
/// Rating prompt whose confirm calls RiseSdk Rate before the base confirm runs.
/// </summary>
public class RateDlg : ConfirmDlg  {

    override protected void OnConfirm() {
		RiseSdk.Instance.Rate();
		base.OnConfirm();
	}
}
