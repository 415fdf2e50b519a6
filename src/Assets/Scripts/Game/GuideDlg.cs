/*
 * Tutorial overlay that pauses the game through Global.m_gamePause until the player makes the
 * gesture shown. ShowDriveGuide waits 0.5 seconds, then pauses and shows the jump prompt, and
 * Update resumes play once it sees an upward swipe on that prompt. ShowAnimalSkillGuide shows the
 * entry for a moto type after 0.5 seconds, keeps it up for 3 seconds, then hides the overlay
 * without pausing. Empty Go tweens on this transform act as the timers.
 */
using UnityEngine;
using System.Collections.Generic;
using NorvaDex.Utils;

public class GuideDlg : MonoBehaviour 
{
    public Transform speedUpTransform;

    private bool isSpeedUp = false;
    public Transform jumpTransform;
    private bool isJump = false;

    /// <summary>
    /// Links a moto type to the guide object shown for it; the first matching entry in
    /// animalSkillGuides is used.
    /// </summary>
    [System.Serializable]
    public struct AnimalSkill
    {
        public Global.MotoType animalType;
        public Transform guideTransform;
    }
    public List<AnimalSkill> animalSkillGuides;

    public void ShowDriveGuide()
    {
        isSpeedUp = false;
        isJump = false;
        speedUpTransform.gameObject.SetActive(false);
        jumpTransform.gameObject.SetActive(false);

        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);

        Go.to(transform, 0.5f, new GoTweenConfig()).setOnCompleteHandler(
            (c) =>
            {
                Global.m_gamePause = true;
                isJump = true;
                jumpTransform.gameObject.SetActive(true);

                Go.killAllTweensWithTarget(transform);
            });

        // Clears any earlier gesture, so a leftover Up cannot close the new prompt at once.
        jumpTransform.GetComponent<ControlInput>().nowDirection = ControlInput.GestureTouchDirection.None;
    }

    public void ShowAnimalSkillGuide(Global.MotoType animalType)
    {
        // Cancels any pending guide timers on this transform before starting a new one.
        Go.killAllTweensWithTarget(transform);

        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        for (int i = 0; i < animalSkillGuides.Count; ++i)
            animalSkillGuides[i].guideTransform.gameObject.SetActive(false);

        Go.to(transform, 0.5f, new GoTweenConfig().onComplete(
            (c) =>
            {
                GameObject targetGameObject = null;
                for (int i = 0; i < animalSkillGuides.Count; ++i)
                {
                    if (animalSkillGuides[i].animalType == animalType)
                    {
                        targetGameObject = animalSkillGuides[i].guideTransform.gameObject;
                        targetGameObject.SetActive(true);
                        break;
                    }
                }

                // If a type has no entry, the overlay stays active with nothing shown.
                if (targetGameObject != null)
                {
                    Go.to(transform, 3, new GoTweenConfig().onComplete(
                        (cc) =>
                        {
                            targetGameObject.SetActive(false);

                            Go.killAllTweensWithTarget(transform);
                            gameObject.SetActive(false);
                        }));
                }
            }));
    }

    void Update()
    {
        // Speed-up step: a press resumes play for 3 seconds, then pauses again and shows the jump
        // prompt, unless the game was already paused by then.
        if (isSpeedUp && speedUpTransform.GetComponent<ControlInput>().isPressed)
        {
            isSpeedUp = false;
            speedUpTransform.gameObject.SetActive(false);

            Global.m_gamePause = false;
            Go.to(transform, 3, new GoTweenConfig()).setOnCompleteHandler(
            (c) =>
            {
                isJump = true;
                if (!Global.m_gamePause)
                {
                    Global.m_gamePause = true;
                    jumpTransform.gameObject.SetActive(true);
                }

                Go.killAllTweensWithTarget(transform);
            });
        }

        // While the jump step is pending, the game is paused again and the prompt shown again
        // whenever play resumes from elsewhere.
        if (!Global.m_gamePause && isJump)
        {
            Global.m_gamePause = true;
            jumpTransform.gameObject.SetActive(true);
        }

        // Closes the overlay and unpauses only on an upward gesture while paused.
        if (isJump && jumpTransform.GetComponent<ControlInput>().nowDirection == ControlInput.GestureTouchDirection.Up && Global.m_gamePause)
        {
            isJump = false;
            jumpTransform.gameObject.SetActive(false);

            gameObject.SetActive(false);
            Global.m_gamePause = false;
        }
    }
}
