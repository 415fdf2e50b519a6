/*
 * Confirm dialog whose Yes button only closes it, the same as No.
 */
using UnityEngine;

public class MessageDlg : ConfirmDlg 
{
    protected override void OnConfirm()
    {
        Hide();
    }	
}
