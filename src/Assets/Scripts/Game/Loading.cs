/*
 * Popup that starts an asynchronous scene load and shows its progress on a slider every frame.
 * Update stays off until Load starts the operation, because it reads AsyncUtil.async.
 */
using UnityEngine;
using UnityEngine.UI;
using NorvaDex.Core;
using NorvaDex.Utils;

public class Loading : BasePopupUI 
{
    const string MAX_PROGRESS = "100";

    public Slider loadingSlider;
    private void Awake()
    {
        enabled = false;
    }

    public void Load(string level)
    {
        Show();
        NorvaDexCore.InitBehaviour (this);
        
		enabled = true;		
		AsyncUtil.AsyncLoadLevel(level);        
    }

	private void Update ()
    {        
        loadingSlider.value = AsyncUtil.async.progress;
	}
}
