/*
 * Countdown popup that shows the objects in nums one after another, each for a 0.9 second tween,
 * then hides itself and sends START_GAME. Update starts the next number only while the game is not
 * paused. The startCountDown flag stops a second number from starting before the current one's
 * tween completes.
 */
using UnityEngine;
using System.Collections.Generic;
using NorvaDex.Patterns;

// 准备动画
public class CountDownShow : BasePopupUI
{
    private int idxNum = 0;

    public List<GameObject> nums;

    private bool startCountDown = false;
    private static bool isSavedOriginalPos = false;

    public override void Show()
    {
        base.Show();
        if (!isSavedOriginalPos)
        {
            isSavedOriginalPos = true;
        }
        foreach (GameObject item in nums)
        {
            item.SetActive(false);
        }
        idxNum = 0;
        startCountDown = true;

        enabled = true;
        Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "GameStart");
    }

    public override void Hide() 
    {
        gameObject.SetActive(false);
        enabled = false;
        Facade.Instance.SendNotification(Notifications.START_GAME);
    }

    void Update() 
    {
        // Reactivates the parent layer if it was switched off while this popup runs.
        if (!parentEnabled) 
        {
            parentEnabled = true;
        }
        // wait game pause, if start countdown, and also need wait pause disappear
        if (!Global.m_gamePause && startCountDown)
        {
            ShowNum();
        }
    }

    void ShowNum() 
    {
        startCountDown = false;
        nums[idxNum].SetActive(true);
        Transform numTransform = nums[idxNum].transform;
        // The tween targets the number's current position, so the number does not move and the 0.9
        // seconds act as a display timer.
        Vector3 numPos = numTransform.position;
        Go.to(
            numTransform,
            0.9f,
            new GoTweenConfig()
                .position(numPos)
                .setEaseType(GoEaseType.BounceOut)
                .onComplete((c) =>
                {
                    numTransform.gameObject.SetActive(false);
                    startCountDown = true;
                    idxNum++;
                    // After the last number, e.g. when idxNum reaches 3 with three numbers, the
                    // flag stays false so Update stops, the start sound is stopped and Hide starts
                    // the game.
                    if (idxNum >= nums.Count)
                    {
                        startCountDown = false;
                        Facade.Instance.SendNotification(Notifications.STOP_SOUND, "GameStart");
                        Hide();
                    }
                }));
    }
}
