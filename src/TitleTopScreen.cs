/*
 * Runs the title screen. Showing it sets the version text, starts the title voice and BGM, and
 * shows the start label. startGame is the start-button coroutine: it checks and applies DLC,
 * registers the user if no local id exists, fetches the user, sets up shaders and the Lobi
 * account, adjusts tutorial progress, and then picks the next scene from the tutorialProgress
 * bits. After each server step it stops if WebAPI or Lobi reports pushDialogDispose.
 */
using UnityEngine;
using System;
using System.Collections;

public class TitleTopScreen : ScreenBase
{
	private UILabel m_VersionLabel;
	private TitleController m_Controller;
	private TitleDLCDownLoader m_DLCDownLoader;
	private GameObject m_LoginConnectingLabel;
	private GameObject m_GameStartLabel;
	private UIButton m_SupportButton;
	/// <summary>
	/// Set only by onUserNotFound during requestUserGet, and reset at the start of each request.
	/// </summary>
	private bool m_IsUserNotFound;

	/// <summary>
	/// 生成前処理
	/// </summary>
	protected override void Awake()
	{
		m_VersionLabel = GameObject.Find("Version").GetComponent<UILabel>();
		m_SEPlayer = CommonSEPlayer.findComponent();
		gameObject.AddComponent<TitleSceneChanger>();
		m_LoginConnectingLabel = transform.FindChild("TitleMain/LoginConnecting").gameObject;
		m_GameStartLabel = transform.FindChild("TitleMain/GameStart").gameObject;
		m_DLCDownLoader = gameObject.AddComponent<TitleDLCDownLoader>();
		m_Controller = transform.parent.GetComponent<TitleController>();
		m_SupportButton = transform.FindChild("TitleHeaderMenu/Support").GetComponent<UIButton>();
		// The Support button opens the controller's menu and plays the tap sound. Set replaces any
		// handlers already on onClick.
		EventDelegate.Set(m_SupportButton.onClick, () =>
			{
				openSupportMenu();
				m_SEPlayer.playTap();
			});
	}

	/// <summary>
	/// 表示処理
	/// </summary>
	public override void showScreen()
	{
		updateVersionText(GlobalDefine.CLIENT_VERSION);
		gameObject.SetActive(true);
		// The BGM starts as a coroutine, so showScreen returns at once. Passing false shows the
		// start label and hides the connecting label.
		StartCoroutine(playBGM());
		showConnectingLabel(false);
	}

	/// <summary>
	/// 非表示処理
	/// </summary>
	public override void hideScreen()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Startボタンが押されたときの処理
	/// </summary>
	public IEnumerator startGame()
	{
		// Swaps to the connecting label while the requests below run.
		showConnectingLabel(true);
		Lobi lobi = Lobi.instance;
		lobi.isSignedIn();

		//スターとボタン押した後にDLCチェック
		yield return StartCoroutine(m_DLCDownLoader.run());
		// A connection error or a failed DLC check hides both labels and ends the coroutine
		// without moving on.
		if (m_DLCDownLoader.state == TitleDLCDownLoader.State.CONNECT_ERROR)
		{
			m_GameStartLabel.SetActive(false);
			m_LoginConnectingLabel.SetActive(false);
			yield break;
		}
		if (m_DLCDownLoader.state == TitleDLCDownLoader.State.FAILED)
		{
			m_GameStartLabel.SetActive(false);
			m_LoginConnectingLabel.SetActive(false);
			yield break;
		}
		// DLC is applied only after the download check has passed.
		yield return StartCoroutine(FixedData.instance.applyDLC());

		yield return StartCoroutine(requestUserGet());
		// Stops if the user request ended with an error dialog. If the server did not find the
		// user, it shows a dialog that reloads the title scene.
		if (WebAPI.instance.pushDialogDispose)
			yield break;
		if (m_IsUserNotFound)
		{
			showUserNotFoundDialog();
			yield break;
		}

		//DLCのエラーを潰して進んだとき非表示関係が失敗するのでチェック前に
		m_GameStartLabel.SetActive(false);
		m_LoginConnectingLabel.SetActive(false);

		// Runs shader setup, Lobi login and the tutorial adjustment. Any Lobi or WebAPI error
		// dialog stops the coroutine before the scene change.
		yield return StartCoroutine(startingSetup());

		if (WebAPI.instance.pushDialogDispose)
			yield break;
		if (lobi.pushDialogDispose)
			yield break;

		moveToScene();
	}
	
	private IEnumerator requestUserGet()
	{
		// Cleared first so that a not-found result from an earlier press does not carry over.
		m_IsUserNotFound = false;
		// An empty saved user id means registration runs before the user is fetched.
		if (String.IsNullOrEmpty(SaveManager.instance.localUserData.userId))
		{
			yield return StartCoroutine(userRegist());
			if (WebAPI.instance.pushDialogDispose)
				yield break;
		}

		// The lambda is the not-found callback. It sets m_IsUserNotFound, which is checked right
		// after the request finishes.
		yield return StartCoroutine(WebAPI.instance.requestUserGet(() => onUserNotFound()));
		if (m_IsUserNotFound)
			yield break;

		if (WebAPI.instance.pushDialogDispose)
			yield break;
		if (!String.IsNullOrEmpty(SaveManager.instance.localUserData.userId))
			yield break;
	}

	/// <summary>
	/// ユーザ登録
	/// </summary>
	/// <returns></returns>
	private IEnumerator userRegist()
	{
		// Registers using the INITIAL_PLAYER_NAME text as the player name, along with this
		// platform's id.
		string defaultName = FixedData.instance.textData.findFromDefineName("INITIAL_PLAYER_NAME").message;
		UserRegistAPI.Request req = new UserRegistAPI.Request();
		req.name = defaultName;
		req.platform = GlobalDefine.platformId;
		yield return StartCoroutine(WebAPI.instance.requestUserRegist(req, null));
		// The battle save data is reset and saved only if registration did not end in an error
		// dialog.
		if (!WebAPI.instance.pushDialogDispose)
		{
			BattleData.instance.saveData.reset();
			BattleData.instance.saveData.save();
		}
		if (!String.IsNullOrEmpty(SaveManager.instance.localUserData.userId))
		{
			// The session start is launched but not awaited, so userRegist finishes without
			// waiting for it. It runs only once a user id has been stored.
			StartCoroutine(WebAPI.instance.requestSessionStart());
		}
	}

	private void onUserNotFound()
	{
		m_IsUserNotFound = true;
	}

	/// <summary>
	/// Lobiアカウントをログイン
	/// </summary>
	/// <returns></returns>
	private IEnumerator signupLobiAccount()
	{
		LocalUserData localData = SaveManager.instance.localUserData;
		ServerData serverData = ServerData.instance;
		// Signs up with the server user name and the locally stored Lobi ex id and iv.
		yield return StartCoroutine(Lobi.instance.signupWithBaseName(serverData.userData.userName,localData.lobiExId,localData.lobiIv));
	}
	
	/// <summary>
	/// 起動前セットアップ
	/// </summary>
	/// <returns></returns>
	private IEnumerator startingSetup()
	{
		LocalUserData localData = SaveManager.instance.localUserData;
		yield return StartCoroutine(AssetBundleManager.instance.resetupAllShader());

		// A missing ex id or iv takes the update path; otherwise both values are sent to
		// signupWithBaseName.
		if (String.IsNullOrEmpty(localData.lobiExId) || String.IsNullOrEmpty(localData.lobiIv))
		{
			yield return StartCoroutine(updateLobiAccount());
			if (Lobi.instance.pushDialogDispose)
				yield break;
		}
		else yield return StartCoroutine(signupLobiAccount());
		if (Lobi.instance.pushDialogDispose)
			yield break;

		yield return StartCoroutine(adjustmentTutorialProgress());
	}

	/// <summary>
	/// Lobiアカウントを更新
	/// </summary>
	/// <returns></returns>
	private IEnumerator updateLobiAccount()
	{
		LocalUserData localData = SaveManager.instance.localUserData;
		// Does nothing unless both the ex id and the iv are non-empty; when they are, it passes
		// them to updateExId.
		if (String.IsNullOrEmpty(localData.lobiExId) || String.IsNullOrEmpty(localData.lobiIv)) yield break;
		localData = SaveManager.instance.localUserData;
		yield return StartCoroutine(Lobi.instance.updateExId(localData.lobiExId,localData.lobiIv));
	}

	/// <summary>
	/// チュートリアルのステップ微調整をここで
	/// </summary>
	/// <returns></returns>
	private IEnumerator adjustmentTutorialProgress()
	{
		// Tests bits of tutorialProgress. For example, progress 3 (CREATE|TUTORIAL) with no seeds
		// has FARM_A clear and TUTORIAL set, so the FarmA progress request is sent.
		ServerData data = ServerData.instance;
		// ファームAが未進行で種を持っていなければ進捗を進める
		if (((data.userData.tutorialProgress & (int)Tutorial.State.FARM_A) == 0)
			&& ((data.userData.tutorialProgress & (int)Tutorial.State.TUTORIAL) != 0)
			&& (data.userSeedData.seedList.Count <= 0))
		{
			yield return StartCoroutine(WebAPI.instance.requestTutorialProgressFarmA(null, null));
			if (WebAPI.instance.pushDialogDispose)
				yield break;
		}

		// ファームBが未進行で受け取れるカードがなければ進捗を進める
		if (((data.userData.tutorialProgress & (int)Tutorial.State.FARM_B) == 0)
			&& ((data.userData.tutorialProgress & (int)Tutorial.State.FARM_A) != 0))
		{
			// Any growth entry with a card still to receive ends the coroutine and skips the FarmB
			// request. An empty list lets it through.
			for (int i = 0; i < data.userGrowthData.growthList.Count; i++)
			{
				GrowthData growth = data.userGrowthData.growthList[i];
				if (growth.availableCardId != 0)
					yield break;
			}
			yield return StartCoroutine(WebAPI.instance.requestTutorialProgressFarmB(null, null));
		}
	}

	/// <summary>
	/// タイトルにバージョン文字列表示させる
	/// </summary>
	/// <param name="i_Version"></param>
	private void updateVersionText(string i_Version)
	{
		// For example, version "1.2.0" is shown as "Ver 1.2.0".
		m_VersionLabel.text = "Ver " + i_Version;
	}
	
	/// <summary>
	/// 次のシーンへ遷移させる
	/// </summary>
	private void moveToScene()
	{
		ServerData serverData = ServerData.instance;
		
		// The battle save data is loaded before isSaveExist is read below.
		BattleData.instance.saveData.load();
		// A saved battle with END set asks the player whether to resume, and the scene is then
		// chosen in that dialog instead of below.
		if ((BattleData.instance.isSaveExist) && ((serverData.userData.tutorialProgress & (int)Tutorial.State.END) != 0))
		{
            //プレイヤーの状態が完全に途中終了しているので確認をとる
            confirmReturnBattle();
            return;
        }

		// タイトルが終了するので（先にBGMを止めないとフェードが効かない）
		AudioPlayer.findComponent().stopCurrentBGMWithFade(0.5f);
		
		// Takes the first cleared bit in the order TUTORIAL, FARM_C, DECK, BATTLE, END. For
		// example, progress 7 (CREATE|TUTORIAL|FARM_A) has FARM_C (16) clear, so the farm scene
		// loads with requestFarmTop. Progress 127 has END (128) clear, so it resumes the battle
		// field if a save exists and otherwise opens the battle scene.
		if ((serverData.userData.tutorialProgress & (int)Tutorial.State.TUTORIAL) == 0)
		{
			// チュートリアルへ
			ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.TUTORIAL);
		}
		else if ((serverData.userData.tutorialProgress & (int)Tutorial.State.FARM_C) == 0)
		{
			// ファームへ
			ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.FARM, requestFarmTop);
		}
		else if ((serverData.userData.tutorialProgress & (int)Tutorial.State.DECK) == 0)
		{
			// カードへ
			ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.CHARA, requestCardTop);
		}
		else if ((serverData.userData.tutorialProgress & (int)Tutorial.State.BATTLE) == 0)
		{
			// 戦闘チュートリアルへ
			if (BattleData.instance.isSaveExist)
				ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.BATTLE_FIELD, 31, false);
			else
				ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.BATTLE, requestQuestTop);
		}
		else if ((serverData.userData.tutorialProgress & (int)Tutorial.State.END) == 0)
		{
			// まだ戦闘チュートリアルが終了していない->ここに来るのは戦闘チュートリアル中にアプリを終了したとき。
			if (BattleData.instance.isSaveExist)
				ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.BATTLE_FIELD, 31, false);
			else
				ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.BATTLE, requestQuestTop);
		}
		else
		{
			// ホームへ
			ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.HOME, requestHomeTop);
		}
		// The fade depth is set after the load call in every branch that reaches here; the confirm
		// path returns before this line.
		Fade.instance.depth = 31;
	}

    //プレイヤーに確認をとって戦闘の続きができるかを決める
    private void confirmReturnBattle()
    {
        // Yes resumes the saved battle field, and No resets the battle save and goes home. Both
        // stop the BGM with the same 0.5 second fade.
        SmallConfirmDialog tDialog = Dialog.instance.smallConfirm;
        tDialog.SetTextFromDefine("MSG_RETURN_BATTLE_CONFIRM");
        EventDelegate.Set(tDialog.buttonYes.onClick, delegate()
        {
            m_SEPlayer.playYes();
            tDialog.HideDialog();
            AudioPlayer.findComponent().stopCurrentBGMWithFade(0.5f);
            ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.BATTLE_FIELD, 31, false);
        });
        EventDelegate.Set(tDialog.buttonNo.onClick, delegate()
        { 
            m_SEPlayer.playCancel();
            BattleData.instance.saveData.reset();
            tDialog.HideDialog();
            AudioPlayer.findComponent().stopCurrentBGMWithFade(0.5f);
            ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.HOME, requestHomeTop);
        });
        tDialog.ShowDialogYesNo();
    }

	/// <summary>
	/// ホームトップの取得
	/// </summary>
	/// <returns></returns>
	private IEnumerator requestHomeTop()
	{
		// This method and requestFarmTop, requestCardTop and requestQuestTop are passed to
		// loadLevelWithFadeOut as callbacks for the target scene.
		yield return StartCoroutine(WebAPI.instance.requestHomeTop(null));
	}

	/// <summary>
	/// BGM再生
	/// </summary>
	/// <returns></returns>
	private IEnumerator playBGM()
	{
		AudioPlayer audioPlayer = AudioPlayer.findComponent();
		// Waits 0.1 seconds before playing the title9 voice and the title BGM.
		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(audioPlayer.playSound("title9", AudioPlayer.SoundType.VOICE, "title", AudioPlayer.SoundType.BGM, true));
	}

	/// <summary>
	/// ファームトップ取得処理を登録
	/// </summary>
	private IEnumerator requestFarmTop()
	{
		yield return StartCoroutine(WebAPI.instance.requestFarmTop(null));
	}

	/// <summary>
	/// カードトップ取得処理を登録
	/// </summary>
	private IEnumerator requestCardTop()
	{
		yield return StartCoroutine(WebAPI.instance.requestCardTop(null));
	}

	/// <summary>
	/// クエストトップ取得処理を登録
	/// </summary>
	private IEnumerator requestQuestTop()
	{
		yield return StartCoroutine(WebAPI.instance.requestQuestTop(null));
	}
	
	/// <summary>
	/// true shows only the connecting label, and false shows only the start label.
	/// </summary>
	private void showConnectingLabel(bool i_IsConnecting)
	{
		m_GameStartLabel.SetActive(!i_IsConnecting);
		m_LoginConnectingLabel.SetActive(i_IsConnecting);
	}
	
	public void activeColliderContactButton(bool value)
	{
		m_SupportButton.setColliderEnaibled(value);
	}
	
	private void openSupportMenu()
	{
		m_Controller.menuController.showMenu();
	}

	/// <summary>
	/// OK plays the yes sound, hides the dialog and reloads the title scene with a fade.
	/// </summary>
	private void showUserNotFoundDialog()
	{
		SmallConfirmDialog dialog = Dialog.instance.smallConfirm;
		dialog.SetTextFromDefine("MSG_USER_NOT_FOUND");
		EventDelegate.Set(dialog.buttonOk.onClick, delegate () {
			m_SEPlayer.playYes();
			dialog.HideDialog();
			ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.TITLE);
		});
		dialog.ShowDialogOk();
	}

	private void showDownLoadCompletedDialog()
	{
		SmallConfirmDialog dialog = Dialog.instance.smallConfirm;
		EventDelegate.Set(dialog.buttonOk.onClick, delegate () {
			// OK restores the device sleep timeout to the system setting before hiding the dialog.
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			dialog.HideDialog();
			m_SEPlayer.playYes();
		});
		dialog.SetTextFromDefine("MSG_DLC_COMPLETED");
		dialog.ShowDialogOk();
	}
}
