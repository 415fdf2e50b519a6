/*
 * Popup dialog that slides in from above and, while open, disables the BoxColliders under a given
 * parent so clicks cannot reach it. Clicks on children named "Yes" and "No" go to overridable
 * confirm and cancel handlers. Both handlers slide it back up, and only when that tween ends does
 * RemoveSelf deactivate it and re-enable the parent's colliders.
 */
using UnityEngine;
using NorvaDex.Patterns;

public class ConfirmDlg : BasePopupUI
{
    private GameObject parent;

    public virtual void Show(GameObject parent)
    {
        base.Show();
        this.parent = parent;

        SetParentBtnEnabled(false);

        // Starts off-screen at y 1200 and eases to the origin in 0.3 seconds, with a BackOut
        // overshoot.
        transform.localPosition = new Vector3(0, 1200, -1);
        Go.to(transform, 0.3f, new GoTweenConfig()
            .localPosition(new Vector3(0, 0, 0))
            .setEaseType(GoEaseType.BackOut));
    }

    public override void Hide()
    {
        Go.to(transform, 0.2f, new GoTweenConfig()
            .localPosition(new Vector3(0, 1200, 0))
            .onComplete((c) =>
            {
                RemoveSelf();
            }));
    }

    public virtual void OnBtnClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "Yes":
                OnConfirm();
                break;
            case "No":
                OnCancel();
                break;
            default:
                break;
        }
    }

    private void SetParentBtnEnabled(bool value)
    {
        // With no parent there are no colliders to toggle.
        if (parent == null) return;
        // GetComponentsInChildren with no arguments skips inactive objects, so their colliders are
        // left as they are.
        BoxCollider[] parentbtns = parent.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < parentbtns.Length; i++)
        {
            parentbtns[i].enabled = value;
        }
    }

    public override void RemoveSelf()
    {
        base.RemoveSelf();

        SetParentBtnEnabled(true);
        parent = null;
    }

    protected virtual void OnConfirm()
    {
        Hide();
    }

    protected virtual void OnCancel()
    {
        Hide();
    }
}
