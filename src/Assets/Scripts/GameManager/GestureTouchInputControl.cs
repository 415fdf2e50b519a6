/*
 * Turns touches into a swipe direction kept in the inherited nowDirection, and tracks in isPressed
 * whether a touch that began is still down. Each frame Update records the delta of a moving touch,
 * classifies it through JudgeDirection when it moved at least one pixel, and clears isPressed when
 * the remembered touch ends or is cancelled.
 */
using UnityEngine;

public class GestureTouchInputControl : ControlInput {

    /// <summary>
    /// Indexes into Input's touch array, with -1 meaning none.
    /// </summary>
    private int touchMoveIndex = -1;
    private int touchNoneIndex = -1;
    private Vector2 touchDeltaPos;
    void Start()
    {
        nowDirection = GestureTouchDirection.None;
	}

    void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // When several touches move in one frame, the last one in the array wins.
                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    touchMoveIndex = i;
                    touchDeltaPos = Input.GetTouch(i).deltaPosition;
                }
                else if (Input.GetTouch(i).phase == TouchPhase.Began && !isPressed)
                {
                    touchNoneIndex = i;
                    isPressed = true;
                }
            }
        }
        if (Input.touchCount > 0 && touchMoveIndex >= 0 && touchMoveIndex < Input.touchCount)
        {
            // Cleared at once, so a later frame needs a fresh Moved touch to re-judge.
            touchMoveIndex = -1;
            if (Vector2.Distance(touchDeltaPos, Vector2.zero) >= 1)
            {
                JudgeDirection();
            }
            
        }
        if (Input.touchCount > 0 && touchNoneIndex >= 0 && touchNoneIndex < Input.touchCount && isPressed)
        {
            if (Input.GetTouch(touchNoneIndex).phase == TouchPhase.Ended || Input.GetTouch(touchNoneIndex).phase == TouchPhase.Canceled)
            {
                touchNoneIndex = -1;
                isPressed = false;
            }
        }
    }

    /// <summary>
    /// The dominant axis wins: delta (3, -5) gives Down. When |x| equals |y|, nothing changes and
    /// the previous direction stays; this class sets None only in Start.
    /// </summary>
    private void JudgeDirection()
    {
        // Up
        if (touchDeltaPos.y > 0 && Mathf.Abs(touchDeltaPos.y) > Mathf.Abs(touchDeltaPos.x))
        {
            nowDirection = GestureTouchDirection.Up;
        }
        // Down
        if (touchDeltaPos.y < 0 && Mathf.Abs(touchDeltaPos.y) > Mathf.Abs(touchDeltaPos.x))
        {
            nowDirection = GestureTouchDirection.Down;
        }
        // Right
        if (touchDeltaPos.x > 0 && Mathf.Abs(touchDeltaPos.x) > Mathf.Abs(touchDeltaPos.y))
        {
            nowDirection = GestureTouchDirection.Right;
        }
        // Left
        if (touchDeltaPos.x < 0 && Mathf.Abs(touchDeltaPos.x) > Mathf.Abs(touchDeltaPos.y))
        {
            nowDirection = GestureTouchDirection.Left;
        }
    }
}
