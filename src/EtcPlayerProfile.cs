/*
 * Fills the player profile panel with the user's name, ID, start date and leader card icon, all
 * read from the ServerData singleton, and handles renaming and a gem breakdown dialog. Awake
 * caches the child widgets and wires the buttons, so it must run before setLabel, which the owning
 * screen calls to fill the labels and start the icon coroutine. Renaming goes from the EditLabel
 * keyboard to changeName and then to requestUserProfile, which sends the name and then refreshes
 * the header.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using calvonor;

public class EtcPlayerProfile : MonoBehaviour {

	//--------------------------
	// メンバ変数
	//--------------------------

	private UILabel m_NickName;
	private UILabel m_UserId;
	private UILabel m_PlayStart;
	private UILabel m_Comment;
	private UILabel m_CommentText;
	private UIButton m_EditComment;

	private HeaderUserStatusSetter m_Header;

	private ServerData m_ServerData;

	private CardImageLoader m_IconLoader;

	private EditLabel m_EditLabel;

	//--------------------------
	// メソッド
	//--------------------------

	private void Awake(){
		// コンポーネントの取得
		m_NickName		= this.transform.FindChild("UserNameText").GetComponent<UILabel>();
		m_UserId		= this.transform.FindChild("UserIdText").GetComponent<UILabel>();
		m_PlayStart		= this.transform.FindChild("PlayStartDate").GetComponent<UILabel>();
		m_Comment		= this.transform.FindChild("UserComment").GetComponent<UILabel>();
		m_CommentText	= this.transform.FindChild("UserCommentText").GetComponent<UILabel>();
		m_EditComment	= this.transform.FindChild("EditUserComment").GetComponent<UIButton>();

		// The loader is added at runtime to the CharaIcon child; showCharaIcon uses it only after
		// the icon asset has been downloaded.
		m_IconLoader	= this.transform.FindChild("CharaIcon").gameObject.AddComponent<CardImageLoader>();

		// The header is found by a scene-wide name, and GameObject.Find only sees active objects,
		// so "PlayerProfile" must be active when Awake runs.
		m_Header		= GameObject.Find( "PlayerProfile" ).GetComponent<HeaderUserStatusSetter>();

		// プレイヤー名編集
		var editUserName = transform.FindChild("EditUserName").GetComponent<UIButton>();
		m_EditLabel = gameObject.AddComponent<EditLabel>();

		EventDelegate.Set(editUserName.onClick, () => {
			// The keyboard writes into m_NickName itself, capped at PLAYER_NAME_MAX_LENGTH, and
			// gets changeName as the callback that starts the server request.
			m_EditLabel.openKeyboard( m_NickName, GlobalDefine.PLAYER_NAME_MAX_LENGTH, changeName, TouchScreenKeyboardType.Default );
			CommonSEPlayer.findComponent().playTap();
		} );

		EventDelegate.Set(m_EditComment.onClick, () => {
			CommonSEPlayer.findComponent().playTap();
		} );

		var btnGemDetail = this.transform.FindChild("JemDetail").GetComponent<UIButton>();

		EventDelegate.Set(btnGemDetail.onClick, ()=>{
			CommonSEPlayer.findComponent().playTap();
			pressGemConfirm();
		});

		// The scroll view sits three parents up; disableDragIfFits stops dragging when the content
		// fits, and UpdatePosition applies the change at once.
		var scrollView = this.transform.parent.parent.parent.GetComponent<UIScrollView>();
		scrollView.disableDragIfFits = true;
		scrollView.UpdatePosition();

		// Runs after the wiring, so the comment label, the comment text and the edit button start
		// hidden.
		hideCommentContents();
	}

	// リーダーカードアイコンの表示
	public IEnumerator showCharaIcon () {
		// 現在表示しているデッキのリーダーカードを取得
		var card = SingletonMono<ServerData>.instance.userDeckData.deckList[GlobalDefine.HOME_SHOW_DECK_INDEX].getLeaderCardData();

		// アセットを読み込む
		yield return StartCoroutine( SingletonMono<AssetBundleManager>.instance.downloadAndLoadAssetForCard( card.cardId, AssetBundleManager.ImageType.Icon, typeof( GameObject ) ) );

		// アイコン画像を表示
		m_IconLoader.loadIconImage( card.cardId );
	}

	// コメント非表示
	private void hideCommentContents () {
		m_Comment.gameObject.SetActive( false );
		m_CommentText.gameObject.SetActive( false );
		m_EditComment.gameObject.SetActive( false );
	}

	// ラベルの設定
	public void setLabel () {
		m_ServerData		= SingletonMono<ServerData>.instance;

		m_NickName.text		= m_ServerData.userData.userName;
		m_UserId.text		= m_ServerData.userData.simpleId;
		// The "/" in this format string is the culture's date separator, and MM and dd are
		// zero-padded.
		m_PlayStart.text	= m_ServerData.userData.gameStartDate.ToString("yyyy/MM/dd");

		// キャラアイコンの表示
		StartCoroutine( showCharaIcon() );
	}

	// はい押下時
	private void changeName () {
		StartCoroutine( requestUserProfile() );
	}

	// ユーザープロフィール送信
	private IEnumerator requestUserProfile () {
		// If the field was cleared, the previous name from EditLabel is put back, and that name is
		// what gets sent.
		if ( m_NickName.text == string.Empty ) {
			m_NickName.text = m_EditLabel.oldName;
		}

		var req = new UserProfileAPI.Request();
		req.name	= m_NickName.text;

		yield return StartCoroutine( SingletonMono<WebAPI>.instance.requestUserProfile( req, null ) );

		// 電源ボタン連打対策
		if ( SingletonMono<WebAPI>.instance.pushDialogDispose ) {
			yield break;
		}

		// ヘッダの名前の更新
		m_Header.statusSet();
	}

	// コメントの変更
	private void changeComment () {
		return;
	}

	// ジェム詳細押下時
	private void pressGemConfirm(){
		var userData = SingletonMono<ServerData>.instance.userData;

		// 確認ダイアログを表示する
		var dialog = SingletonMono<Dialog>.instance.confirm;

		// EventDelegate.Set replaces the earlier handlers on the shared confirm dialog, so
		// repeated presses don't stack OK handlers.
		EventDelegate.Set( dialog.buttonOk.onClick, () => { 
			CommonSEPlayer.findComponent().playYes();
			dialog.HideDialog();
		} );

		dialog.SetTextFromDefine("PROFILE_GEM_DETAIL");
		dialog.Text = dialog.Text.Replace( "[%1]", userData.payCoin.ToString() );

		// The second figure is the sum of the free and tapjoy coins; for example, freeCoin 30 and
		// tapjoyCoin 5 put 35 in place of [%2].
		int gem = userData.freeCoin + userData.tapjoyCoin;
		dialog.Text = dialog.Text.Replace( "[%2]", gem.ToString() );
		dialog.ShowDialogOk();
	}
}
