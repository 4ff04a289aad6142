/*
 * Farm screen for choosing a card to put into a recovery slot. When shown, it configures the
 * shared card-list screen with its own callbacks. Picking a card opens a farm dialog showing
 * manure and water before and after the cost. Confirming checks stock, shows a warning if it is
 * short, and otherwise puts the card into the selected slot. Water cost depends on card level, and
 * manure cost is derived from water cost.
 */
using UnityEngine;

using System.Collections.Generic;

public class FarmRecoveryTopScreen : ScreenBase
{
    //	パーツ共通化
    private CommonGUIController m_CommonRoot;
    private CommonConfirmDialog m_CommonDialog;
    //	育成側から使われるルートオブジェクト
    private FarmManager m_FarmRoot;
    //	回復スロット一覧
    private RecoverySlotListController m_RecoverySlotList;
    //	選択された回復スロット
    private RecoverySlotObject m_SelectRecoverySlot;
    //	回復に使う選択されたカード
    private CardData m_SelectCardData;
    // ヘッダー
    private HeaderUserStatusSetter m_UserStatus;
    // フッターメッセージ制御
    private FooterMenu m_Footer;

	//	肥料と水をアイコン１つにした時
	//	回復に使う水の消費量係数
	private readonly float RECOVERY_WATER_COST_BIAS = 0.5f;
	//	回復時水定数項
	private readonly int RECOVERY_WATER_COST_CONSTANT = 4;
	//	肥料１つ
	private readonly int RECOVERY_MANURE_COST_BIAS = 2;

    #region アクセサ
    /// <summary>
    /// 一覧画面を取得
    /// </summary>
    public CommonCharaSelectScreen charaListScreen
    {
        // The list screen is shared through CommonGUIController, so each host overwrites its
        // settings before use.
        get { return m_CommonRoot.charaSelectScreen;  }
    }

    /// <summary>
    /// コモン確認ダイアログを取得
    /// </summary>
    public ConfirmDialog commonDialog
    {
        get { return m_CommonDialog.confirmDialog; }
    }

    /// <summary>
    ///  小サイズのダイアログをアクセス
    /// </summary>
    public SmallConfirmDialog smallDialog { get { return m_CommonDialog.smallConfirmDialog; } }

    /// <summary>
    /// 育成ルートを取得
    /// </summary>
    public FarmManager farmRoot
    {
        get { return m_FarmRoot; }
    }

    /// <summary>
    /// 育成確認ダイアログを取得
    /// </summary>
    public FarmConfirmDialog farmDialog
    {
        get { return m_FarmRoot.farmConfirmDialog; }
    }
    #endregion

    /// <summary>
    /// オブジェクト取得処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_CommonRoot = GameObject.Find("Common").GetComponent<CommonGUIController>();
        m_CommonDialog = GameObject.Find("CommonConfirmDialogSD.psd").GetComponent<CommonConfirmDialog>();
        // The parent object must carry a FarmManager; farmDialog and the house effect are reached
        // through it.
        m_FarmRoot = transform.parent.GetComponent<FarmManager>();
        m_RecoverySlotList = transform.FindChild("SelectSlotList/SlotList/ScrollView").gameObject.AddComponent<RecoverySlotListController>();
        m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void initialize()
    {
        // The header status is looked up here rather than in Awake, so initialize must run before
        // a recovery is confirmed.
        m_UserStatus = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();
        m_RecoverySlotList.initialize();
    }

    /// <summary>
    /// 表示するときは絵調査で書き換わった場合に対応するためにcardholderからキャラリストを作成
    /// </summary>
    public override void showScreen()
    {
        // The list callbacks are registered before base.showScreen so the shared list screen is
        // configured when shown.
        setupCardListSetting();
        base.showScreen();
        m_Footer.footerMessage.loadMessage("MSG_FOOTER_FARM_RECOVERY");
        closeDialogs();
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public override void hideScreen()
    {
        // 継承
        base.hideScreen();
        // ダイアログ閉じる
        closeDialogs();
        // The farm top's house effect is restarted when this screen is hidden.
        m_FarmRoot.farmTop.houseEffect.playEffect();
    }

    /// <summary>
    /// キャプションを表示
    /// </summary>
    public override void showCaption()
    {
        captionRoot.recoveryTopCaption.show(this);
    }

    /// <summary>
    /// 各種ダイアログを閉じる
    /// </summary>
    public void closeDialogs()
    {
        farmDialog.HideDialog();
        commonDialog.HideDialog();
    }

    /// <summary>
    /// 選択されているものを代入
    /// </summary>
    public void setRecoverySlotData(RecoverySlotObject i_SelectSlot)
    {
        // The slot must be set before a card is confirmed, because decideRecoveryChara pushes into
        // it.
        m_SelectRecoverySlot = i_SelectSlot;
    }


	/// <summary>
	/// 一覧画面処理登録処理
	/// </summary>
	private void setupCardListSetting()
	{
		// キャラリストを成長系から呼び出すため、CommonGUIControllerに管理を完全に任せる
		// 送る先を育成に設定
		charaListScreen.preScreen = this;
		// ぬのボタンは使用しない
		charaListScreen.charaList.useDeselectButton = false;

		// メインリストではない
		charaListScreen.isMainList = false;
		// 図鑑リストでもない
		charaListScreen.isCollectionList = false;

		// 回復ダイアログ
		charaListScreen.showConfirmDialogSetting = showCharaConfirmDialog;

		// キャラ決定ボタン
		charaListScreen.selectCardSetting = selectCard;

		// リストをアクティベートして、表示するラベルを指定
		charaListScreen.disableCardUidSetting = activateButton;

		// ポップアップで選んだ時のチーム表示を無くす
		charaListScreen.charaList.useDeckThumb = false;

		// Sets the footer key the list screen shows, since the list keeps the last value it was
		// given.
		charaListScreen.footerMessageDefine = "MSG_FOOTER_FARM_RECOVERY";
	}

    /// <summary>
    /// ぬのボタンの押下をアクティブにする
    /// </summary>
    /// <returns>表示する</returns>
    private List<string> activateButton()
    {
        // A new empty list each call, so no card in the list is disabled.
        List<string> empty = new List<string>();
        // この画面では表示しない
        return empty;
    }

    /// <summary>
    /// 回復するキャラの決定
    /// </summary>
    private void decideRecoveryChara()
    {
        ServerData localData = ServerData.instance;
        UserData userData = localData.userData;

        // Costs are recomputed from the selected card, with the same formulas the dialog used.
        int waterCost = calcurateWaterCost(m_SelectCardData);

        int manureCost = calcurateManureCost(waterCost);

        // The combined shortage is checked first so that it gets its own message; the
        // single-shortage branches run only when exactly one resource is short.
        if (userData.manure - manureCost < 0 && userData.water - waterCost < 0)
        {
            //肥料も水も足りない
            charaListScreen.confirmDialog.SetTextFromDefine("MSG_HEALTH_WORNING_MANUREANDWATER");
            charaListScreen.confirmDialog.ShowDialogOk();
			// OK closes the dialog; Set replaces any earlier handler on the button.
			EventDelegate.Set(charaListScreen.confirmDialog.buttonOk.onClick, closeDialog);

            return;
        }
        else if (userData.manure - manureCost < 0)
        {
            // 肥料足りない
            charaListScreen.confirmDialog.SetTextFromDefine("MSG_HEALTH_WORNING_MANURE");

            charaListScreen.confirmDialog.ShowDialogOk();
			EventDelegate.Set(charaListScreen.confirmDialog.buttonOk.onClick, closeDialog);

            return;
        }
        else if (userData.water - waterCost < 0)
        {
            //水が足りない
            charaListScreen.confirmDialog.SetTextFromDefine("MSG_HEALTH_WORNING_WATER");
            charaListScreen.confirmDialog.ShowDialogOk();
			EventDelegate.Set(charaListScreen.confirmDialog.buttonOk.onClick, closeDialog);

            return;
        }


        // 成功
        m_SelectRecoverySlot.pushCharacter(m_SelectCardData);

        // 肥料と水の表示を更新
        m_UserStatus.updateManureAndWater();

        // On success the list screen returns to its previous screen and the dialogs close.
        charaListScreen.moveToBack();
        closeDialog();
    }

    private void selectCard(CardData i_CardData)
    {
        // Stored for the confirm dialog and decideRecoveryChara; both read it later.
        m_SelectCardData = i_CardData;

        showRecoveryCharaConfirmDialog();
    }

    /// <summary>
    /// 回復対象の確認ダイアログを表示
    /// </summary>
    private void showCharaConfirmDialog()
    {
        charaListScreen.charaConfirmDialog.showSelectRecoveryCharaDialog();
    }

    /// <summary>
    /// 一覧から選んだときの回復カードの確認ダイアログを表示
    /// </summary>
    public void showRecoveryCharaConfirmDialog()
    {
        UserData userData = ServerData.instance.userData;

        int waterCost = calcurateWaterCost(m_SelectCardData);
        int manureCost = calcurateManureCost(waterCost);

		farmDialog.ShowPlantRecoveryConfirm();

		// Yes confirms the recovery and No closes the dialogs; Set replaces the handlers from
		// earlier openings.
		EventDelegate.Set(farmDialog.buttonYes.onClick, () => { decideRecoveryChara(); CommonSEPlayer.findComponent().playYes(); });
		EventDelegate.Set(farmDialog.buttonNo.onClick, () => { closeDialog(); CommonSEPlayer.findComponent().playCancel(); });
        farmDialog.SetLabelText("CharaName", m_SelectCardData.param.cardName);

        // 肥料
        farmDialog.SetLabelText("ManureNumBefore", userData.manure.ToString());

        // The value after recovery may be negative; the dialog still shows it so the shortage is
        // visible before confirming.
        int manureResult = userData.manure - manureCost;
        string manureResultStr = manureResult.ToString();

        // 負数の場合は色を変える
        if (manureResult < 0)
        {
            // The bracketed hex colour and the closing [-] tag are label markup that colours only
            // the number.
            manureResultStr = "[FF0000]" + manureResult + "[-]";
        }
		farmDialog.SetLabelText("ManureNumAfter", manureResultStr);

        // 水
        farmDialog.SetLabelText("WaterNumBefore", userData.water.ToString());

        int waterResult = userData.water - waterCost;
        string waterResultStr = waterResult.ToString();

        // 負数の場合は色を変える
        if (waterResult < 0)
        {
            waterResultStr = "[FF0000]" + waterResult + "[-]";
        }
        farmDialog.SetLabelText("WaterNumAfter", waterResultStr);
    }

    /// <summary>
	/// 回復時肥料計算
	/// </summary>
	/// <returns>回復するのに必要な肥料</returns>
	public int calcurateManureCost(float i_WaterCost)
	{
		// Manure is half the water cost, rounded up. Example: water 9 gives 4.5, rounded up to 5.
		return Mathf.CeilToInt((float)i_WaterCost / RECOVERY_MANURE_COST_BIAS);
	}

	/// <summary>
	/// 回復時水計算
	/// </summary>
	/// <returns>回復するのに必要な水</returns>
	public int calcurateWaterCost(CardData i_CardData)
	{
		// Water = ceil(0.5 × lv²) + 4. Example: lv 3 gives 0.5×9 = 4.5, rounded up to 5, plus 4 =
		// 9.
		return (Mathf.CeilToInt(RECOVERY_WATER_COST_BIAS * i_CardData.lv * i_CardData.lv))
            + RECOVERY_WATER_COST_CONSTANT;
	}

    /// <summary>
    /// 各種ダイアログを閉じる
    /// </summary>
    public void closeDialog()
    {
        // Logs and returns when the farm dialog is missing, leaving the common dialog open as
        // well.
        if (farmDialog == null)
        {
            Debug.LogWarning("m_FarmDialog not set");
            return;
        }
        farmDialog.HideDialog();
        commonDialog.HideDialog();
    }
}
