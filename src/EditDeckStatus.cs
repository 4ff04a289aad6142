/*
 * Shows the selected deck's cost, name and number, and lets the player rename it. Awake finds the
 * labels, attaches the cost gauge and an EditLabel under Caption, and wires the rename button to
 * open the keyboard with writeDeckName as its callback. setLabel reads the deck at the screen's
 * selected number from ServerData each time it runs.
 */
using UnityEngine;

/// <summary>
/// デッキ編集ステータス.
/// 各デッキのステータスを表示
/// </summary>
public class EditDeckStatus : MonoBehaviour {

	public EditDeckCostGauge m_DeckCostGauge;
	public UILabel m_TotalMana;

	EditLabel m_EditLabel;
	public UILabel m_DeckName;

	public UILabel m_DeckNumber;

	/// <summary>
	/// 指定したデッキの指定したマス目.
	/// 各メソッド内から参照するとスクリーンを閉じるときに引数がnullとなってしまうため.
	/// </summary>
	CharaEditDeckScreen m_MyScreen;

	// 初期化
	void Awake() {
		m_DeckCostGauge = transform.FindChild("DeckCostGaugeFramePlayer").gameObject.AddComponent<EditDeckCostGauge>();
		m_TotalMana = (transform.FindChild("DeckCostNum")).GetComponent<UILabel>();

		GameObject fukidasi = GameObject.Find("Caption");
		m_DeckName = fukidasi.transform.FindChild("DeckEditDeck/DeckName").GetComponent<UILabel>();
		m_DeckNumber = fukidasi.transform.FindChild("DeckEditDeck/DeckNo").GetComponent<UILabel>();

		m_EditLabel = (fukidasi.transform.FindChild("DeckEditDeck")).gameObject.AddComponent<EditLabel>();
		UIButton btnEditName = m_EditLabel.transform.Find("EditDeckName").GetComponent<UIButton>();
		m_MyScreen = GameObject.Find("CharaEditDeckSD.psd").GetComponent<CharaEditDeckScreen>();
		EventDelegate.Set(btnEditName.onClick, () => {
            m_EditLabel.openKeyboard(m_DeckName, GlobalDefine.DECK_NAME_MAX_LENGTH, writeDeckName, TouchScreenKeyboardType.Default);
            CommonSEPlayer.findComponent().playTap();
        });
	}

	void OnDisable() {
		m_EditLabel.enabled = false;
	}

	public void setLabel() {
		ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
		UserData onwerServerData = serverData.userData;

		int deckNum = m_MyScreen.selectDeckNumber;

		DeckData deckData = serverData.userDeckData.deckList[deckNum];

		//置いてるコスト
		int totalCost = deckData.totalCost;

		// Example: a total cost of 30 with a cap of 50 shows "30/50" and sets the gauge to 0.6.
		m_TotalMana.text = totalCost.ToString() + "/" + onwerServerData.deckCostCap.ToString();

		//マナゲージの更新
		m_DeckCostGauge.changeManaGauge((float)totalCost / onwerServerData.deckCostCap);

		m_DeckName.text = deckData.deckName;

		// The deck index is zero-based, so index 0 is shown as "No.1".
		m_DeckNumber.text = "No." + (deckNum + 1).ToString("0");
	}

	void writeDeckName() {
		//入力が空の時はstart時の名前に戻す
		DeckHolder deckHolder = calvonor.SingletonMono<ServerData>.instance.userDeckData;
		// Runs after keyboard input. Empty input restores EditLabel.oldName before the name is
		// stored in the deck and all labels are redrawn.
		if (m_DeckName.text == string.Empty) {
			m_DeckName.text = m_EditLabel.oldName;
		}
		deckHolder.deckList[m_MyScreen.selectDeckNumber].deckName = m_DeckName.text;
		setLabel();
	}
}
