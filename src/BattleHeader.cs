/*
 * Sets up the battle header. Awake finds the header objects, adds the player and enemy info
 * components to them, and wires the escape button. Pressing escape plays a tap sound and, only
 * when a handler is assigned, opens a yes/no dialog. Yes runs the handler and No re-enables the
 * button. setupCharaIcon loads each deck's leader card icon from the BattleData singleton.
 */
using UnityEngine;
using System;

public class BattleHeader : MonoBehaviour
{
	public BattleHeaderUserInfo playerInfo { get { return m_PlayerInfo; } }
	public BattleHeaderUserInfo enemyInfo { get { return m_EnemyInfo; } }
	public UIButton escapeButton {get{ return m_EscapeButton; }}
	public Action onPushEscapeHandler { get { return m_OnPushEscapeHandler; } set { m_OnPushEscapeHandler = value; } }
	/// <summary>
	/// confirm and smallConfirm return the same dialog.
	/// </summary>
	public SmallConfirmDialog confirm { get { return m_CommonConfirmDialog.smallConfirmDialog; } }
	public SmallConfirmDialog smallConfirm { get { return m_CommonConfirmDialog.smallConfirmDialog; } }

	private BattleHeaderPlayerInfo m_PlayerInfo;
	private BattleHeaderEnemyInfo m_EnemyInfo;
	private UIButton m_EscapeButton;
	private Action m_OnPushEscapeHandler;
	private CommonConfirmDialog m_CommonConfirmDialog;
	private CommonDialogCameraSetting m_DialogCamera;
	private CommonSEPlayer m_SEPlayer;
	
	private void Awake()
	{
		m_PlayerInfo = GameObject.Find("BattleHeaderMenu/PlayerInfo").AddComponent<BattleHeaderPlayerInfo>();
		m_EnemyInfo = GameObject.Find("BattleHeaderMenu/EnemyInfo").AddComponent<BattleHeaderEnemyInfo>();
		m_CommonConfirmDialog = GameObject.Find("CommonConfirmDialogSD.psd").GetComponent<CommonConfirmDialog>();
		m_DialogCamera = GameObject.Find("CommonDialogCamera").GetComponent<CommonDialogCameraSetting>();
		m_EscapeButton = GameObject.Find("BattleHeaderMenu/Withdraw").GetComponent<UIButton>();
		m_SEPlayer = CommonSEPlayer.findComponent();
		// Both callbacks are added, so the tap sound plays even when no escape handler is set.
		EventDelegate.Add(escapeButton.onClick, onPushEscape);
		EventDelegate.Add(escapeButton.onClick, m_SEPlayer.playTap);
	}

	public void setupCharaIcon()
	{
		BattleData battleData = calvonor.SingletonMono<BattleData>.instance;
		setupCharaIcon(battleData.playerDeck, "PlayerInfoChara");
		setupCharaIcon(battleData.enemyDeck, "EnemyInfoChara");
	}
	
	private void setupCharaIcon(BattleFixedDeck deck, string objectName)
	{
		int leaderCardId = deck.leaderCard.cardEntity.cardId;
		GameObject charaIcon = GameObject.Find("BattleHeaderMenu/" + objectName + "/CharaIcon");
		CardImageLoader cardImageLoader = charaIcon.AddComponent<CardImageLoader>();
		cardImageLoader.loadIconImage(leaderCardId);
	}

	public void setActiveButton(bool isActiveEscape)
	{
		escapeButton.isEnabled = isActiveEscape;
	}

	private void onPushEscape()
	{
		if (onPushEscapeHandler == null)
		{
			return;
		}
		
		showEscapeConfirmDialog();
	}
	
	private void showEscapeConfirmDialog()
	{
		// The button is disabled while the dialog is open so it cannot be opened twice; only the
		// No path enables it again.
		setActiveButton(false);
		m_DialogCamera.setDepth(90);

		// EventDelegate.Set replaces earlier callbacks, so opening the dialog again does not stack
		// duplicate actions.
		EventDelegate.Set(confirm.buttonYes.onClick, delegate()
		                  {
							onPushEscapeHandler();
							confirm.HideDialog();
							m_SEPlayer.playYes();
						  });

		EventDelegate.Set(confirm.buttonNo.onClick, delegate()
		                  {
							setActiveButton(true);
							confirm.HideDialog();
							m_SEPlayer.playCancel();
							});


		confirm.SetTextFromDefine("MSG_BATTLE_FIELD_WARNING_ESCAPE");
		confirm.ShowDialogYesNo();
	}
}
