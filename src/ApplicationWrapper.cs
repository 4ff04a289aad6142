/*
 * Runs scene changes as one sequence. A loadLevelWithFadeOut overload stores the target scene,
 * start alpha, fade depth and optional connection coroutine in fields, stops the current BGM and
 * starts a black fade-out that is handed runLoadLevel. runLoadLevel shows tips, waits about one
 * frame and shows the loading icon. It then either loads at once or runs the connection coroutine
 * first. Loading frees all bundles and unused assets before the asynchronous load starts. The
 * fields hold one pending load, so a later call before the fade ends replaces the earlier target.
 */
using UnityEngine;
using System;
using System.Collections;
using calvonor;


/// <summary>
///
/// ゲーム全体の制御クラス
///
/// </summary>
public class ApplicationWrapper : SingletonMono<ApplicationWrapper>
{
	//-------------------------------------
	// member
	//-------------------------------------
	GlobalDefine.Scene m_NextLevel;
	/// <summary>
	/// Coroutine factory run before loading; null means the scene loads directly without it.
	/// </summary>
	Func<IEnumerator> m_ConnectCallback;
	int m_FadeCameraDepth;
	/// <summary>
	/// Alpha the fade-out starts from; only the overload with i_IsCurrentFadeAlpha true takes the
	/// Fade's current alpha, and every other overload uses 0.
	/// </summary>
	float m_StartAlpha;

	//-------------------------------------
	// accessor
	//-------------------------------------
	/// <summary>デフォルトのカメラ深度.</summary>
	private int defaultCameraDepth { get { return 29; } }

	//-------------------------------------
	// public method
	//-------------------------------------

	/// <summary>シーンのロード</summary>
	/// <param name="i_Scenes">シーン名</param>
	private void loadLevelImpl(GlobalDefine.Scene i_Scenes)
	{
		var assetMgr = SingletonMono<AssetBundleManager>.instance;
		assetMgr.unloadAllAsset();
		Resources.UnloadUnusedAssets();
		GC.Collect();

		// The scene enum's integer value is used as the build index.
		Application.LoadLevelAsync((int)i_Scenes);
	}

	/// <summary>フェードアウト後にシーンのロード</summary>
	/// <param name="i_Scenes">シーン名</param>
	public void loadLevelWithFadeOut(GlobalDefine.Scene i_Scenes)
	{
		m_NextLevel = i_Scenes;
		m_StartAlpha = 0.0f;
		SingletonMono<Fade>.instance.depth = defaultCameraDepth;
		m_ConnectCallback = null;
		loadLevelWithFadeOutImpl();
	}

	/// <summary>フェードアウト後にシーンのロード</summary>
	/// <param name="i_Scenes">シーン名</param>
	/// <param name="i_ConnectCallback">通信の検証、エラー処理について</param>
	public void loadLevelWithFadeOut(GlobalDefine.Scene i_Scenes, Func<IEnumerator> i_ConnectCallback)
	{
		m_NextLevel = i_Scenes;
		m_StartAlpha = 0.0f;
		SingletonMono<Fade>.instance.depth = defaultCameraDepth;
		m_ConnectCallback = i_ConnectCallback;
		loadLevelWithFadeOutImpl();
	}

	/// <summary>フェードアウト後にシーンのロード</summary>
	/// <param name="i_Scenes">シーン名</param>
	/// <param name="i_FadeCameraDepth">フェード用カメラの深度</param>
	/// <param name="i_IsCurrentFadeAlpha">開始時Alpha地</param>
	public void loadLevelWithFadeOut(GlobalDefine.Scene i_Scenes, int i_FadeCameraDepth, bool i_IsCurrentFadeAlpha = false)
	{
		m_NextLevel = i_Scenes;
		// Passing true continues from the alpha the Fade already has, e.g. 0.4, instead of
		// restarting from 0.
		m_StartAlpha = i_IsCurrentFadeAlpha ? SingletonMono<Fade>.instance.alpha : 0.0f;
		SingletonMono<Fade>.instance.depth = i_FadeCameraDepth;
		m_ConnectCallback = null;
		loadLevelWithFadeOutImpl();
	}

	/// <summary>フェードアウト後にシーンのロード</summary>
	/// <param name="i_Scenes">シーン名</param>
	/// <param name="i_ConnectCallback">通信の検証、エラー処理について</param>
	/// <param name="i_FadeCameraDepth">フェード用カメラの深度</param>
	public void loadLevelWithFadeOut(GlobalDefine.Scene i_Scenes, int i_FadeCameraDepth, Func<IEnumerator> i_ConnectCallback)
	{
		m_NextLevel = i_Scenes;
		m_StartAlpha = 0.0f;
		SingletonMono<Fade>.instance.depth = i_FadeCameraDepth;
		m_ConnectCallback = i_ConnectCallback;
		loadLevelWithFadeOutImpl();
	}

	/// <summary>フェードアウト後にシーンのロード.調整用</summary>
	private void loadLevelWithFadeOutImpl()
	{
		var fade = SingletonMono<Fade>.instance;
		fade.m_FadeSec = GlobalDefine.SCREEN_FADE_DURATION;
		
		// フェードの前も直前にフェードのあるサウンドの停止を行う.
		var audioPlayer = AudioPlayer.findComponent();
		if (audioPlayer) {
			audioPlayer.stopCurrentBGMWithFade(0.5f);
		}
		
		// runLoadLevel is passed to startFadeOut and is the step that leads on to the scene load.
		fade.startFadeOut(Color.black, Color.black, runLoadLevel, this.m_StartAlpha);
	}

	/// <summary>シーンのロード.調整用</summary>
	private void runLoadLevel()
	{
		StartCoroutine(runLoadLevelImpl());
	}
	private IEnumerator runLoadLevelImpl()
	{
		// ロード直前のTipsをここで表示する
		SingletonMono<Tips>.instance.show();
		// あと1フレームTips表示のあとに前のシーンを破棄する
		yield return new WaitForSeconds(Time.deltaTime);
		showLoadingIcon();

		// Without a connection coroutine the load starts right away and this coroutine ends.
		if (this.m_ConnectCallback == null) {
			loadLevelImpl(m_NextLevel);
			yield break;
		}

		// 通信の検証、エラー処理
		StartCoroutine(connectLoadLevel());
	}
	private IEnumerator connectLoadLevel()
	{
		// The load waits for the whole connection coroutine; if WebAPI sets pushDialogDispose
		// during it, the scene is never loaded from here.
		yield return StartCoroutine(m_ConnectCallback());
		// おわびダイアログでメンテナンス遷移処理が入る場合は即終了する
		if (SingletonMono<WebAPI>.instance.pushDialogDispose) {
			yield break;
		}
		loadLevelImpl(m_NextLevel);
	}

	/// <summary>ローディングアイコンを表示.存在しない場合は何もしない.</summary>
	private void showLoadingIcon()
	{
		var loadingIcon = SingletonMono<LoadingIcon>.instance;
		if (loadingIcon != null) {
			loadingIcon.showWaitAfterLoading (0.5f);
		}
	}
}
