/*
 * Base for screens and popups. Show, Hide and RemoveSelf all go through selfEnabled, which
 * switches both the GameObject and this component. ShowBtnsTween slides a widget in from, or out
 * to, half the screen width away.
 */
using UnityEngine;

//每个界面的基类，地图界面的自定义界面，或者主界面等弹出界面
public class BaseUI : MonoBehaviour
{
    protected enum TweenDirection
    {
        VerticalDown,
        VerticalUp,
        HorizontalLeft,
        HorizontalRight
    }

    //虚方法，显示界面
	public virtual void Show()
	{
		selfEnabled = true;
	}

    //虚方法，隐藏界面
	public virtual void Hide()
	{	
		RemoveSelf();
	}

    //在Hide中会调用RemoveSelf方法从界面列表里删除
    //这个方法是真正让界面消失的方法，让本身的GameObject和Component Enabled为Flase
	public virtual void RemoveSelf()
	{
		selfEnabled = false;
	}
	
    //界面显示和Remove的具体实现
	protected virtual bool selfEnabled
	{
		get
		{
			// Counts as shown only when both the object and this component are active.
			return gameObject.activeSelf && enabled;
		}
		set
		{		
			gameObject.SetActive(value);
			
			if(enabled != value)
			    enabled = value;
		}
	}

    protected void ShowBtnsTween(
         TweenDirection model,
         Transform trans,
         float delaTime,
         bool isHide = false ) {

        Vector3 pos = trans.localPosition;
        Vector3 targetPos = pos;
        // Screen.width / 2 is integer division, so a 1081 wide screen gives 540. That value is
        // used as a local offset on either axis.
        float screenDistance = Screen.width / 2;

        //position to left <<
        if (model == TweenDirection.HorizontalRight)
        {
            targetPos.x = screenDistance;
        }
        //position to right >>
        if (model == TweenDirection.HorizontalLeft)
        {
            targetPos.x = -screenDistance;
        }
        //position to Up ^^
        if (model == TweenDirection.VerticalUp)
        {
            targetPos.y = screenDistance;
        }
        //position to down VV
        if (model == TweenDirection.VerticalDown)
        {
            targetPos.y = -screenDistance;
        }

        // Showing puts the widget at the offset and eases it back to its current local position.
        // Hiding eases it out to the offset, deactivates it, then restores the original position
        // so the next show starts from the same layout. Killing earlier tweens first stops an
        // older slide from fighting this one.
        if (!isHide)
        {
            trans.gameObject.SetActive(true);
            trans.localPosition = targetPos;
            Go.killAllTweensWithTarget(trans);
            Go.to(
              trans,
              delaTime,
              new GoTweenConfig()
                .localPosition(pos)
                .setEaseType(GoEaseType.CubicIn));
        }
        else
        {
            Go.killAllTweensWithTarget(trans);
            Go.to(
                trans,
                delaTime,
                new GoTweenConfig()
                .localPosition(targetPos)
                .setEaseType(GoEaseType.CubicOut)).setOnCompleteHandler((c) =>
                    {
                        trans.gameObject.SetActive(false);
                        trans.localPosition = pos;
                    });
        }
    }
}
