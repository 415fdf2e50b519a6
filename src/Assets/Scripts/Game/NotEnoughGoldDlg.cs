/*
 * Confirm dialog whose Yes requests a rewarded ad. On success it adds the granted gold to LocalDB,
 * saves, and updates the gold shown in car selection.
 */
using UnityEngine;

public class NotEnoughGoldDlg : ConfirmDlg
{
    protected override void OnConfirm()
    {
        // Removing before adding means repeated confirms never attach the handler twice; the
        // handler removes itself on the first result.
        RiseSdkListener.OnRewardAdEvent -= NEGDGetFreeCoinSuccess;
        RiseSdkListener.OnRewardAdEvent += NEGDGetFreeCoinSuccess;
        RiseSdk.Instance.ShowRewardAd(300);
        Hide();
    }

    public override void Show(GameObject parent)
    {
        base.Show(parent);
    }


    private void NEGDGetFreeCoinSuccess(bool success, int gold)
    {
        RiseSdkListener.OnRewardAdEvent -= NEGDGetFreeCoinSuccess;
        if (success)
        {
            LocalDB.gold += gold;
            LocalDB.save();

            SelectCarDlg.Instance.UpdateSelectCarDlgGold();
        }
    }
}
