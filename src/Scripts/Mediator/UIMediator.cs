/*
 * Menu-scene mediator that finds the menu dialogs by scene path and turns facade notifications
 * into UI calls. OnRegister takes each dialog from MenuUI/MainUI or MenuUI/PopupUI, calls
 * RemoveSelf on every one except the main menu, and deactivates the ShowMotos container.
 * HandleNotification then shows or hides those dialogs and forwards sound requests to the
 * AudioManager. On loadGame it removes itself from the facade before handing the body to the
 * loading screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvaDex.Interfaces;
using NorvaDex.Patterns;

public class UIMediator : Mediator {

	/// <summary>
	/// new hides the base NAME. The same string goes to the base constructor and is used again on
	/// loadGame to remove this mediator.
	/// </summary>
	public new const string NAME = "UIMediator";

	private AudioManager audioManager;

	private Loading loading;

	private RankDlg rank;
	private SelectCarDlg selectCar;
	private MainMenu main;
	private NotEnoughGoldDlg notEnoughGoldDlg;
	private QuitDlg quitDlg;
	private RateDlg rateDlg;
	private OptionDlg optionDlg;

	public UIMediator() : base(NAME){
	}

	public override void OnRegister() {
		// The leading slash matches only a root object named MenuUI. If it is missing,
		// GameObject.Find returns null and .transform throws.
		Transform menuUI = GameObject.Find("/MenuUI").transform;
		Transform mainUI = menuUI.Find("MainUI");

		main = mainUI.Find("Main").GetComponent<MainMenu>();
		rank = mainUI.Find("RankDlg").GetComponent<RankDlg>();
		selectCar = mainUI.Find("SelectCarDlg").GetComponent<SelectCarDlg>();
		optionDlg = mainUI.Find("OptionDlg").GetComponent<OptionDlg>();

		Transform popupUI = menuUI.Find("PopupUI");
		loading = popupUI.Find("Loading").GetComponent<Loading>();
		quitDlg = popupUI.Find("QuitDlg").GetComponent<QuitDlg>();
		notEnoughGoldDlg = popupUI.Find("NotEnoughGoldDlg").GetComponent<NotEnoughGoldDlg>();

		rateDlg = popupUI.Find("RateDlg").GetComponent<RateDlg>();

		rank.RemoveSelf();
		selectCar.RemoveSelf();
		quitDlg.RemoveSelf();
		notEnoughGoldDlg.RemoveSelf();
		rateDlg.RemoveSelf();
		loading.RemoveSelf();
		optionDlg.RemoveSelf();
		// SetActiveRecursively deactivates the container and all its children.
		GameObject.Find("/ShowMotos").transform.Find("ShowMotosContainer").gameObject.SetActiveRecursively(false);
		audioManager = AudioManager.Instance;
	}
	
	/// <summary>
	/// Only names in this list are delivered to HandleNotification.
	/// </summary>
	public override IList<string> ListNotificationInterests() {
		List<string> attentionList = new List<string>();
		attentionList.Add("playBgMusic");
		attentionList.Add("playSound");
		attentionList.Add("playSoundLoop");
		attentionList.Add("showMain");
		attentionList.Add("hideMain");
		attentionList.Add("showHelp");
		attentionList.Add("hideHelp");
		attentionList.Add("showSelectCar");
		attentionList.Add("hideSelectCar");
		attentionList.Add("showNotEnoughGold");
		attentionList.Add("startGame");
		attentionList.Add("soundOff");
		attentionList.Add("loadGame");
		attentionList.Add("showExit");
		attentionList.Add("showRank");
		attentionList.Add("showRate");
		attentionList.Add("showOption");
		attentionList.Add("showNotPurchased");
		return attentionList;
	}
	
	public override void HandleNotification(INotification notification) {
		object body = notification.Body;
		String name = notification.Name;
		switch(name) {
			case "playBgMusic":
				if (audioManager != null) {
					audioManager.PlayMusic("MenuBG");
				}
			break;
            case "playSound":
                // The sound cases skip silently without an AudioManager. The body's ToString names
                // the sound, so a null body throws.
                if (audioManager != null) {
					audioManager.PlaySound(body.ToString(), false);
				}
            break;
            case "playSoundLoop":
                if (audioManager != null) {
					audioManager.PlaySound(body.ToString(), true);
				}
            break;
			case "showMain":
				main.Show();
			break;
			case "hideMain":
				main.Hide();
			break;
			case "showHelp":
			break;
			case "hideHelp":
			break;
			case "showSelectCar":
				selectCar.Show();
			break;
			case "hideSelectCar":
				selectCar.Hide();
			break;
			case "soundOff":
			break;
			case "loadGame":
				// Order matters: the car dialog is hidden, then the mediator leaves the facade so
				// it gets no further notifications, and only then does loading start.
				selectCar.Hide();
				Facade.Instance.RemoveMediator(NAME);
				loading.Load(body.ToString());
			break;

			case "showRank":
				rank.Show();
			break;
			case "showNotEnoughGold":
				// The body is the requesting dialog's GameObject; a body of another type becomes
				// null through as.
				notEnoughGoldDlg.Show(body as GameObject);
			break;
			case "showNotPurchased":
			break;
			case "showExit":
                // Exit handling goes to RiseSdk.OnExit instead of the local QuitDlg.
                RiseSdk.Instance.OnExit();
				break;

			case "showRate":
				rateDlg.Show(body as GameObject);
			break;

			case "showOption":
				optionDlg.Show();
			break;
		}
	}
}
