/*
 * Leaderboard screen that binds a fixed set of row transforms to the entries of LocalDB.rankList.
 * Rows are wrapped in RankItem objects on the first Show. Every Show then fills one row per entry
 * and hides the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorvaDex.Patterns;

/// <summary>
/// Caches the three Text children of one row and clears them. idx and score live only as text and
/// are parsed back when read.
/// </summary>
class RankItem {
	private Transform m_trans;
	private Text _idx;
	private Text _nameField;
	private Text _score;
	
	public RankItem(Transform item) {
		m_trans = item;
		_idx = item.Find("idx").GetComponent<Text>();
		_score = item.Find("score").GetComponent<Text>();
		_nameField = item.Find("namefield").GetComponent<Text>();
		_idx.text = string.Empty;
		_score.text = string.Empty;
		_nameField.text = string.Empty;
	}

	public void Show() {

	}
	
	public bool active {
		set { m_trans.gameObject.SetActive(value); }
		get { return m_trans.gameObject.activeSelf; }
	}
	
	public int idx {
		// Empty text reads as 0, so a freshly cleared row gives idx 0. Any other non-numeric text
		// makes int.Parse throw.
		get { return int.Parse(_idx.text == string.Empty ? "0" : _idx.text); }
		set { _idx.text = value.ToString(); }
	}
	
	public int score {
		get { return int.Parse(_score.text == string.Empty ? "0" : _score.text); }
		set { _score.text = value.ToString(); }
	}

	public string name {
		get { return _nameField.text; }
		set { _nameField.text = value; }
	}
}

public class RankDlg: BaseUI {
	public List<Transform> rankItem;

	private readonly List<RankItem> items = new List<RankItem>();

    public override void Show() {
		// Rows are wrapped once, so later changes to rankItem are not picked up.
		if (items.Count <= 0) {
			for (int i = 0; i < rankItem.Count; ++i) {
				items.Add(new RankItem(rankItem[i]));
			}
		}
		base.Show();

        List<RankObj> list = LocalDB.rankList;
		for (int i = 0; i < items.Count; ++i) {
            // Row i shows entry i with a one-based rank. For example, five entries and ten rows
            // fill rows 0 to 4 as ranks 1 to 5 and hide rows 5 to 9.
            if (i < list.Count) {
                items[i].idx = i + 1;
                items[i].name = list[i].name;
				items[i].score = list[i].score;
				items[i].active = true;
			} else {
				items[i].active = false;
			}
		}
	}

	public void BtnOnClick(GameObject obj) {
        var fc = NorvaDex.Patterns.Facade.Instance;
        // Back and Rate are checked separately, and a name matching neither does nothing.
        if (obj.name.Equals("Back")) {
            fc.SendNotification("showMain");
			Hide();
		}
		if (obj.name.Equals("Rate")) {
			fc.SendNotification("showRate", this.gameObject);
		}
    }
}
