/*
 * Popup base that ties a popup's visibility to its parent window layer. Show activates the parent
 * before the popup itself, and RemoveSelf deactivates the parent after the popup.
 */
using UnityEngine;

//所有弹出layer的基类
public class BasePopupUI : BaseUI
{
	public override void Show()
	{
		parentEnabled = true;
		
		base.Show ();
	}
	
	public override void RemoveSelf()
	{
		base.RemoveSelf();
		
		parentEnabled = false;
	}
	
	protected bool parentEnabled
	{
		get
		{
			return transform.parent.gameObject.activeSelf;
		}
		set
		{
			GameObject goWindowLayer = transform.parent.gameObject;
			
			if (value) goWindowLayer.SetActive(true);
			else goWindowLayer.SetActive(false);
		}
	}
}
