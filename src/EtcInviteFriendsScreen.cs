/*
 * Invite-friends screen inside a scroll view. Awake finds every label and button under the single
 * list item and wires the buttons. setup fills the labels from server data and fixed text. Sending
 * a code runs a web request; on success a gift dialog shows the incentive, and closing it switches
 * the status label to the invitee message. The share buttons build a message holding the user's
 * own code and open an external app or page with it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

public class EtcInviteFriendsScreen : ScreenBase {
	
	//入力フォーム
	private EtcInviteCodeForm		m_InputForm;
	private UILabel					m_AvailableCodeNum;
	private UILabel					m_OwnInviteCode;
	private UILabel					m_InviteFrendsNum;
	private UILabel					m_RewardText1;
	private UILabel					m_RewardText2;
	private UILabel					m_InviteNote;
	

	//ダイアログ
	private CommonGiftDialog		m_GiftDialog;
	
	//スクロールバー
	private ScrollBarController		m_ScrollBarController;
	
	//フッター
	private FooterMenu				m_Footer;

	protected override void Awake() {
		base.Awake ();
		m_SEPlayer = CommonSEPlayer.findComponent ();
		// All content lives under this scroll view, and the anchor setter, repositioner and scroll
		// bar controller are attached to it before any child is looked up.
		Transform listItems = transform.Find ("InviteFriends/InviteFriendsView/ScrollView");
		listItems.gameObject.AddComponent<ScrollViewAnchorSetter>();
		listItems.gameObject.AddComponent<ScrollViewRepositioner>();
		m_ScrollBarController = listItems.gameObject.AddComponent<ScrollBarController>();
		m_ScrollBarController.atach();

		// Every section below is a child of this one Items/Item entry, so a changed hierarchy path
		// makes the FindChild calls return null.
		Transform itemImage = listItems.Find ("Items/Item");

		Transform inputFormObject = itemImage.FindChild ("DivInviteCodeInput");
		m_InputForm = inputFormObject.FindChild ("InputFrame").gameObject.AddComponent <EtcInviteCodeForm>();
		m_AvailableCodeNum = inputFormObject.FindChild ("ActiveCodeNum").GetComponent<UILabel>();
		UIButton inviteSendButton = inputFormObject.FindChild ("ConfirmOk").GetComponent<UIButton>();
		// EventDelegate.Set replaces any handler already in the list, so each button keeps exactly
		// one click handler.
		EventDelegate.Set (inviteSendButton.onClick, sendInviteCode);

		Transform issueCodeObject = itemImage.FindChild ("DivInviteCodeIssue");
		m_OwnInviteCode = issueCodeObject.FindChild ("IssueCode").GetComponent<UILabel> ();
		m_InviteFrendsNum = issueCodeObject.FindChild ("InviteNum").GetComponent<UILabel> ();
		UIButton lINEButton = issueCodeObject.FindChild ("IconLINE").GetComponent<UIButton>();
		UIButton mailButton = issueCodeObject.FindChild ("IconMail").GetComponent<UIButton>();
		UIButton reviewButton = issueCodeObject.FindChild ("IconReview").GetComponent<UIButton>();
		UIButton twitterButton = issueCodeObject.FindChild ("IconTwitter").GetComponent<UIButton>();
		UIButton clipboardButton = issueCodeObject.FindChild ("CodeCopy").GetComponent<UIButton>();

		Transform rewardTextObject = itemImage.FindChild ("DivInviteReward");
		m_RewardText1 = rewardTextObject.FindChild("TextReward1").GetComponent<UILabel>();
		m_RewardText2 = rewardTextObject.FindChild("TextReward2").GetComponent<UILabel>();
		
		Transform noteObject = itemImage.FindChild ("DivNote");
		m_InviteNote = noteObject.FindChild ("Text").GetComponent<UILabel> ();

		m_GiftDialog = GameObject.Find("CommonGiftDialogSD.psd").GetComponent<CommonGiftDialog>();
		m_Footer = GameObject.Find ("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

		EventDelegate.Set (lINEButton.onClick, sendLINE);
		EventDelegate.Set (mailButton.onClick, sendMail);
		EventDelegate.Set (reviewButton.onClick, sendReview);
		EventDelegate.Set (twitterButton.onClick, sendTwitter);
		EventDelegate.Set (clipboardButton.onClick, copy);

		// UIDragScrollView lets a drag that starts on a button still scroll the list instead of
		// being taken by the button.
		lINEButton.gameObject.AddComponent<UIDragScrollView> ();
		mailButton.gameObject.AddComponent<UIDragScrollView> ();
		reviewButton.gameObject.AddComponent<UIDragScrollView> ();
		twitterButton.gameObject.AddComponent<UIDragScrollView> ();
		clipboardButton.gameObject.AddComponent<UIDragScrollView> ();
		inviteSendButton.gameObject.AddComponent<UIDragScrollView> ();
	}
	
	//セットアップ
	public void setup() {
		// setup reads ServerData at call time, so it has to run after the server data is loaded;
		// EtcController calls it during scene start.
		FixedTextData textData = calvonor.SingletonMono<FixedData>.instance.textData;
		m_OwnInviteCode.text = calvonor.SingletonMono<ServerData>.instance.userData.invitationCode;
		string msg = textData.findFromDefineName ("MSG_INVITE_FRIENDS_COUNT").message;
		// The template's [%1] marker is replaced by the count; for example, with 3 invites the
		// marker becomes "3".
		msg = msg.Replace ("[%1]", calvonor.SingletonMono<ServerData>.instance.inviteData.invitedCount.ToString ());
		m_InviteFrendsNum.text = msg;
		// The isInvitee flag picks one of two messages for the code-entry status label;
		// updateInvitee later sets the invitee message after a successful send.
		if (calvonor.SingletonMono<ServerData>.instance.inviteData.isInvitee) {
			m_AvailableCodeNum.text = textData.findFromDefineName ("MSG_INVITEE").message;
		} else {
			m_AvailableCodeNum.text = textData.findFromDefineName ("MSG_NOT_INVITEE").message;
		}
		m_InviteNote.text = textData.findFromDefineName ("MSG_INVITE_FRIENDS_NOTE").message;
		m_RewardText1.text = textData.findFromDefineName ("MSG_INVITE_REWARD_TEXT1").message;
		m_RewardText2.text = textData.findFromDefineName ("MSG_INVITE_REWARD_TEXT2").message;
		// The anchor and scroll position are reset after the texts change, because the label sizes
		// can alter the content height.
		m_ScrollBarController.setAnchor ();
		m_ScrollBarController.myScrollView.ResetPosition ();
	}
	
	public override void showScreen() {
		base.showScreen ();
		m_Footer.footerMessage.loadMessage ("MSG_FOOTER_ETC_INVITE_FRIENDS");
	}
	
	public override void showCaption() {
		captionRoot.etcInviteCodeCaption.show (this, null);
	}

	//招待コード送信
	private void sendInviteCode() {
		// The tap sound plays as soon as the request coroutine has started, before any server
		// reply arrives.
		StartCoroutine(requestEtcInvite ());
		m_SEPlayer.playTap ();
	}

	//LINEアプリ起動
	private void sendLINE() {
		// The share text is the MSG_INVITE_FRIENDS_TEXT template with [%1] replaced by the user's
		// own code, then a newline and the MSG_INVITE_FRIENDS_URL text.
		string text = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName ("MSG_INVITE_FRIENDS_TEXT").message;
		text = text.Replace("[%1]", m_OwnInviteCode.text);
		string url = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName ("MSG_INVITE_FRIENDS_URL").message;
		
		// The combined text is URL-escaped as UTF-8 and appended to the LINE message URL.
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL (text + "\n" + url, System.Text.Encoding.UTF8));
		m_SEPlayer.playTap ();
	}
	
	//メーラー起動
	private void sendMail() {
		string text = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName ("MSG_INVITE_FRIENDS_TEXT").message;
		text = text.Replace("[%1]", m_OwnInviteCode.text);
		string url = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName ("MSG_INVITE_FRIENDS_URL").message;

		// Uri.EscapeDataString percent-encodes the whole body, newline included, so it fits in a
		// mailto query.
		string escaped = Uri.EscapeDataString (text + "\n" + url);
		Application.OpenURL("mailto:?body=" + escaped);

		m_SEPlayer.playTap ();
	}
	
	//市場アプリ起動
	private void sendReview() {
		// Opens the app's store page through a market scheme URL; no text is built.
		Application.OpenURL("market://details?id=jp.co.tordevex.vegemagi");
		m_SEPlayer.playTap ();
	}
	
	//Twitter投稿画面表示
	private void sendTwitter() {
		string text = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName ("MSG_INVITE_FRIENDS_TEXT").message;
		text = text.Replace("[%1]", m_OwnInviteCode.text);
		string url = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName ("MSG_INVITE_FRIENDS_URL").message;
		
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL (text + "\n" + url));
		
		m_SEPlayer.playTap ();
	}
	
	//Facebook投稿画面表示
	private void sendFacebook() {
		// Plays only the tap sound, and no button in Awake is wired to this method.
		m_SEPlayer.playTap ();
	}
	
	private void copy() {
		//クリップボードにコピー
		UniClipboardHelper.Android.clipBoard = m_OwnInviteCode.text;
		// The dialog is a shared instance, so the OK handler set here replaces whatever handler
		// the previous user of the dialog left on buttonOk.
		SmallConfirmDialog dialog = calvonor.SingletonMono<Dialog>.instance.smallConfirm;
		dialog.SetTextFromDefine ("MSG_INVITE_CODE_COPY");
		// Handlers are set before ShowDialogOk; ShowDialog clears only EventOnClickYes and
		// EventOnClickNo, not this onClick list, so this handler survives.
		EventDelegate.Set (dialog.buttonOk.onClick, () => {
			dialog.HideDialog ();
			m_SEPlayer.playTap ();
		});
		dialog.ShowDialogOk ();
		m_SEPlayer.playTap ();
	}
	
	private IEnumerator requestEtcInvite() {
		EtcInviteAPI.Request	req = new EtcInviteAPI.Request ();
		// The code is whatever text the keyboard wrote into the form label, sent unchanged.
		req.code = m_InputForm.inviteCode;

		// Only a success callback is given; on failure onSuccessInvite never runs and the status
		// label keeps its current text.
		yield return StartCoroutine (calvonor.SingletonMono<WebAPI>.instance.requestEtcInvite(req, onSuccessInvite, null));
	}
	
	private void onSuccessInvite(EtcInviteAPI.Response res) {
		// updateInvitee is passed as the dialog's completion callback, so the status label changes
		// only after the gift dialog finishes.
		m_GiftDialog.showIncentive (res.incentive, "MSG_INVITE_INCENTIVE", updateInvitee);
	}

	private void updateInvitee() {
		FixedTextData textData = calvonor.SingletonMono<FixedData>.instance.textData;
		m_AvailableCodeNum.text = textData.findFromDefineName ("MSG_INVITEE").message;
	}

}
