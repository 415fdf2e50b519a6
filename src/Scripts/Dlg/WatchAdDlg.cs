/*
 * Offer to watch a rewarded ad to continue. Confirming shows the ad and continues only on a
 * successful reward event; cancelling ends the game.
 */
using UnityEngine;
using NorvaDex.Patterns;

public class WatchAdDlg : ConfirmDlg {

	override protected void OnConfirm() {
		RiseSdkListener.OnRewardAdEvent -= this.WatchAdSuccess;
		// One handler stays registered. On failure it detaches and the dialog remains open.
		RiseSdkListener.OnRewardAdEvent += this.WatchAdSuccess;
		RiseSdk.Instance.ShowRewardAd(300);
    }

    override protected void OnCancel() {
		Hide();
        Facade.Instance.SendNotification("gameOver");
	}

	void WatchAdSuccess(bool success, int gold) {
		RiseSdkListener.OnRewardAdEvent -= this.WatchAdSuccess;
		if (success) {
			Hide();
            Facade.Instance.SendNotification("watchAdContinue");
		}
	}
}
