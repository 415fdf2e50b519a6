/*
 * Vehicle selection screen. SelectCarDlg owns the buttons and labels, and ShowCars moves the car
 * models in and out of view. Assigning selectIcon asks ShowCars for an index, reads back the
 * wrapped result, and refreshes price, name, lock panel, buy and play buttons and the matching
 * attribute panel. Ownership is a bit mask in LocalDB.unlockCar; buying deducts gold, sets the
 * car's bit and saves. Play, rating and missing-gold cases become facade notifications.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorvaDex.Patterns;

/// <summary>
/// Holds the car models and which one is displayed. A moving car sits under panel, and it moves
/// under parent once it arrives.
/// </summary>
class ShowCars {
	public int Count;
	private List<GameObject> cars;
	private GameObject activeCar;
	private Transform panel;
	private Transform leftBtn;
	private Transform rightBtn;
	private Transform parent;
	private GameObject floor;

	/// <summary>
	/// -1 means no car has been shown yet, so the first Show has nothing to slide out.
	/// </summary>
	private int _idx = -1;
	private static float carOriginalPosX;
	private static bool hasSetCarOriginalPosX;
	/// <summary>
	/// Side offset in panel-local units; cars enter from it and leave toward its mirror.
	/// </summary>
	private float selectCarOriginalPosition = 100;

	public ShowCars(Transform trans, List<GameObject> cars) {
		parent = trans;
		floor = parent.Find("Floor").gameObject;
		panel = trans.parent.Find("Panel");
		// Everything starts hidden and every car is moved under panel, so only Show decides what
		// becomes visible.
		parent.gameObject.SetActive(false);

		for(int i=0; i<cars.Count; i++) {
			cars[i].gameObject.SetActive(false);
			cars[i].transform.parent = panel;
		}
		Count = cars.Count;
		this.cars = cars;
		// Found by scene path, so both arrow objects must exist when SelectCarDlg.OnEnable builds
		// this. Otherwise the .transform access throws.
		leftBtn = GameObject.Find("SelectCarBtn/Left").transform;	
		rightBtn = GameObject.Find("SelectCarBtn/Right").transform;	
	}
	private static float ANIMATION_TIME = 1f;
	public void Show(int index, bool hitRightButton) {
		// The check uses the raw requested index, before wrapping.
		if (_idx == index) {
			return ;
		}
		parent.gameObject.SetActive(true);
		panel.gameObject.SetActive(true);
		floor.SetActive(true);
		// Any negative index becomes the last car, and any index at or past Count becomes the
		// first. With 4 cars, -1 gives 3 and 4 gives 0.
		int newIdx = index < 0 ? Count - 1 : (index >= Count ? 0 : index);
		// The outgoing car slides out while the arrows are hidden. The arrows return only in its
		// onComplete, so no new press can arrive mid-transition.
		if (_idx >= 0) {
			GameObject car = cars[_idx];
			car.transform.parent = panel;

			leftBtn.gameObject.SetActive(false);
			rightBtn.gameObject.SetActive(false);
			// On Right the old car leaves toward the negative offset; on Left it leaves toward the
			// positive one.
			if (hitRightButton) {
				var oldPos = new Vector3(-selectCarOriginalPosition, car.transform.localPosition.y, car.transform.localPosition.z);
				Go.to(car.transform, ANIMATION_TIME, new GoTweenConfig()
				      .localPosition(oldPos).setEaseType(GoEaseType.CubicIn).onComplete(c => {
					car.SetActive(false);
					leftBtn.gameObject.SetActive(true);
					rightBtn.gameObject.SetActive(true);
				}));
			}
			else {
				var oldPos = new Vector3(selectCarOriginalPosition, car.transform.localPosition.y, car.transform.localPosition.z);
				Go.to(car.transform, ANIMATION_TIME, new GoTweenConfig()
				      .localPosition(oldPos).setEaseType(GoEaseType.CubicIn).onComplete(c => {
					car.SetActive(false);
					leftBtn.gameObject.SetActive(true);
					rightBtn.gameObject.SetActive(true);
				}));
			}
		}
		_idx = newIdx;
		activeCar = cars[_idx];
		activeCar.SetActive(true);
		if (activeCar.transform.parent != panel) {
			activeCar.transform.parent = panel;
		}
		var newPos = new Vector3(carOriginalPosX, activeCar.transform.localPosition.y, activeCar.transform.localPosition.z);
		// The new car starts on the side opposite the departing one and ends at carOriginalPosX.
		// For example, on Right it comes in from +100.
		if (hitRightButton) {
			var oldPos = new Vector3(selectCarOriginalPosition, activeCar.transform.localPosition.y, activeCar.transform.localPosition.z);
			activeCar.transform.localPosition = oldPos;
			Go.to(activeCar.transform, ANIMATION_TIME, new GoTweenConfig()
			      .localPosition(newPos).setEaseType(GoEaseType.CubicOut)
			      .onComplete(c => {
				// Once in place the car is moved under parent, the container that Hide
				// deactivates.
				activeCar.transform.parent = parent;
			}));
		}
		else {
			var oldPos = new Vector3(-selectCarOriginalPosition, activeCar.transform.localPosition.y, activeCar.transform.localPosition.z);
			activeCar.transform.localPosition = oldPos;
			Go.to(activeCar.transform, ANIMATION_TIME, new GoTweenConfig()
			      .localPosition(newPos).setEaseType(GoEaseType.CubicOut)
			      .onComplete(c => {
				activeCar.transform.parent = parent;
			}));
		}
	}

	public void Hide() {
		// Only the two containers are deactivated; the shown index stays recorded.
		parent.gameObject.SetActive(false);
		panel.gameObject.SetActive(false);
	}

	public int idx { get { return _idx; } }
}

public class SelectCarDlg: BaseUI {

	/// <summary>
	/// Cached after the first scene search, and null if no SelectCarDlg exists.
	/// </summary>
	private static SelectCarDlg _instance;
	public List<GameObject> carList;

	public Text priceLabel;
	public Text goldLabel;
	public Text motoNameLabel;
	public Transform lockPanel;
	public Transform attributesPanel;
	private Transform[] attributesArray;

	public Transform buyBtn;
	public Transform priceContainer;
	public Transform showMotosContainer;

	public Transform playBtn;
	private ShowCars cars;
	private int frameConter;
	private bool hasReachEnd;
	/// <summary>
	/// Direction of the last arrow press. Every selectIcon assignment passes it on, including the
	/// one from Show.
	/// </summary>
	private bool hitRightBtn = true;
	public Transform leftBtn;
	public Transform rightBtn;
	/// <summary>
	/// Gold still missing in the last failed purchase, -1 until one happens. ShortGold exposes it.
	/// </summary>
	private int shortGold = -1;

	public static SelectCarDlg Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(SelectCarDlg)) as SelectCarDlg;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Runs on every enable. It hides every attribute panel and builds a new ShowCars, which hides
	/// the showcase and starts over at index -1.
	/// </summary>
	private void OnEnable() {
		this.attributesArray = new Transform[this.attributesPanel.childCount];
		for (int i = 0; i < this.attributesPanel.childCount; i++) {
			this.attributesPanel.GetChild(i).gameObject.SetActive(false);
			this.attributesArray[i] = this.attributesPanel.GetChild(i);
		}

		cars = new ShowCars(this.showMotosContainer, this.carList);
	}

	public void Update() {
		this.frameConter++;
		// Every 25 frames both arrows get a new scale target, alternating between the two values.
		// hasReachEnd only records which one comes next.
		if (this.frameConter % 25 == 0) {
			if (this.hasReachEnd) {
				Go.to(leftBtn, 0.5f, new GoTweenConfig().scale(1.05f));
				Go.to(rightBtn, 0.5f, new GoTweenConfig().scale(1.05f));
				this.hasReachEnd = false;
			} else {
				Go.to(leftBtn, 0.5f, new GoTweenConfig().scale(0.952381f));
				Go.to(rightBtn, 0.5f, new GoTweenConfig().scale(0.952381f));
				this.hasReachEnd = true;
			}
		}

    }

	public void BtnOnClick(GameObject obj) {
        var fc = NorvaDex.Patterns.Facade.Instance;
		switch(obj.name) {
			case "Back":
                fc.SendNotification("showMain");
				RiseSdk.Instance.CloseBanner();
				Hide();
			break;
			case "Rate":
                fc.SendNotification("showRate", this.gameObject);
			break;
			case "Buy":
				int idx = cars.idx;
				// Price and index come from Global.motos for the shown car. For example, price 500
				// with 320 gold stores shortGold 180 before the not-enough-gold dialog is
				// requested.
				if (LocalDB.gold < Global.Instance.motos[idx].price) {
					shortGold = Global.Instance.motos[idx].price - LocalDB.gold;
                    fc.SendNotification("showNotEnoughGold", this.gameObject);
				}
				else {
					LocalDB.gold -= Global.Instance.motos[idx].price;
					// Bit idx marks car idx as owned. The byte cast keeps only bits 0 to 7, so
					// only the first eight cars can be recorded.
					LocalDB.unlockCar |= (byte)(1 << idx);
					LocalDB.save();
					goldLabel.text = LocalDB.gold.ToString();	
					// Reselecting the bought car refreshes the lock panel and buttons. It is
					// already shown, so ShowCars returns early and no slide runs.
					selectIcon = idx;
					LocalDB.selectCar = selectIcon;
				}
				break;
			case "Play":
				// Play is refused while the shown car is locked; otherwise loadGame carries the
				// target name as its body.
				if (isLocked(selectIcon)) {
                    fc.SendNotification("showNotPurchased", this.gameObject);
					return;
				}
            fc.SendNotification("loadGame", "Game_shu");
			break;
			case "Left":
				hitRightBtn = false;
				// The step may go past either end; ShowCars wraps it, and the setter reads the
				// wrapped value back.
				selectIcon--;
			break;
			case "Right":
				hitRightBtn = true;
				selectIcon++;
			break;
			case "Box":
				RiseSdk.Instance.ShowAd("custom");
			break;	
			case "FreeCoin":
				// Removing the handler before adding it keeps repeated taps from stacking
				// duplicate handlers.
				RiseSdkListener.OnRewardAdEvent -= SCDGetFreeCoinSuccess;
				RiseSdkListener.OnRewardAdEvent += SCDGetFreeCoinSuccess;
				RiseSdk.Instance.ShowRewardAd(300);
			break;
		}
	}

	void SCDGetFreeCoinSuccess(bool success, int gold) {
		// The handler removes itself on success or failure, so each FreeCoin tap listens for one
		// event.
		RiseSdkListener.OnRewardAdEvent -= SCDGetFreeCoinSuccess;
		if (success) {
			LocalDB.gold += gold;
			LocalDB.save();
			UpdateSelectCarDlgGold();
		}
	}

	public void UpdateSelectCarDlgGold() {
		goldLabel.text = LocalDB.gold.ToString();	
	}

	public override void Hide() {
        // Hide uses cars, so it needs OnEnable to have run at least once.
        lockPanel.gameObject.SetActive(false);
        cars.Hide();
		base.Hide();
	}

	public override void Show() {
		base.Show();
		goldLabel.text = LocalDB.gold.ToString();	
		// Assigning the saved index runs the full refresh and slides that car in.
		selectIcon = LocalDB.selectCar;
	}

	public int ShortGold {
		get { return shortGold; }
	}

    public int selectIcon {
		get {
			return cars.idx;
		}
		set {
			cars.Show(value, hitRightBtn);

			// ShowCars may have wrapped the value, so the shown index is read back before it
			// indexes motos and the attribute panels.
			value = cars.idx;
			priceLabel.text = Global.Instance.motos[value].price.ToString();
			motoNameLabel.text = Global.Instance.motos[value].name;
			bool b = isLocked(value);
			if(b) {
				lockPanel.gameObject.SetActive(true);
			}
			else {
				lockPanel.gameObject.SetActive(false);
			}
			buyBtn.gameObject.SetActive(b);
			playBtn.gameObject.SetActive(!b);
			priceContainer.gameObject.SetActive(b);
			// Only an owned car becomes the saved choice, so browsing to a locked car keeps the
			// previous selection.
			if( !b )
				LocalDB.selectCar = value;
			// Attribute panels are matched to cars by their child order under attributesPanel.
			for (int i = 0; i < this.attributesArray.Length; i++) {
				if( i == value ) {
					this.attributesArray[i].gameObject.SetActive(true);
				}
				else {
					this.attributesArray[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public bool isLocked(int idx) {
		// A zero bit means locked. For example, unlockCar 0b101 owns cars 0 and 2, so isLocked(1)
		// is true.
		return ((1 << idx) & LocalDB.unlockCar) == 0;
	}
}
