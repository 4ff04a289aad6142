/*
 * Shared small confirm dialog. initialize must be called before any other method, because it
 * resolves the panel, label, seven buttons, background collider, unselectable area and camera, and
 * then hides the dialog. Each ShowDialog call resets the click state and both yes/no events, hides
 * all buttons and shows the set chosen by ButtonType. Click handlers record a State and run the
 * matching event, and callers read it through state or the IsPressed properties.
 */
using UnityEngine;

public class SmallConfirmDialog : MonoBehaviour
{

	//--------------------------------------------------------------
	// @brief プレハブ

	//パネル
	public UIPanel panelDialog;
	
	//--------------------------------------------------------------
	//								UI
	public UILabel	labelText;
	
	// ボタン
	public UIButton	buttonOk;
	public UIButton	buttonYes;
	public UIButton	buttonNo;
	public UIButton	buttonDetail;
	public UIButton	buttonDetailOk;
	public UIButton	buttonYesRed;
	public UIButton	buttonNoRed;

	//--------------------------------------------------------------

	//背景
	public UISprite	dialogBg;
	/// <summary>
	/// Collider of the UnselectableArea child; activeUnselectableArea only enables or disables it.
	/// </summary>
	private BoxCollider	m_m_UnselectableArea;


	/// <summary>
	/// Picks which buttons ShowDialog activates; NoneButton falls to the default case and leaves
	/// every button hidden.
	/// </summary>
	public enum ButtonType {
		YesNoButton,		// Yes/Noボタン
		OkButton,			// Okボタン
		DetailOkButton,		// 詳細表示か、Okボタン
		NoneButton,			// ボタン無し
		YesNoRedButton,		// Yes/Noボタン
	}
	public CommonDialogCameraSetting m_Camera;
	
	// 状態
	public enum State {
		/// <summary>
		/// The state stays at its last click until the next ShowDialog or ResetState, so polling
		/// code sees the answer after the click.
		/// </summary>
		ClickNone,		// 未選択
		ClickYes,		// はいがおされた
		ClickNo,		// いいえが押された
	}

	public delegate void VoidDelegate(GameObject go);
	
	public State	m_State;
	
	// ダイアログでおしたときのイベント
	protected EventDelegate m_EventOnClickYes;
	protected EventDelegate m_EventOnClickNo;


	/// <summary>
	/// Awake and Start are empty; all lookups happen in initialize, so fields stay unassigned until
	/// it is called.
	/// </summary>
	protected virtual void Awake() {
	}


	public virtual void Start () {
	}

	public virtual void initialize()
	{
		panelDialog = this.GetComponent<UIPanel>();

		labelText = this.transform.FindChild("Body").GetComponent<UILabel>();

		buttonOk = this.transform.FindChild("Ok/OkSmall").GetComponent<UIButton>();
		buttonYes = this.transform.FindChild("YesNo/YesSmall").GetComponent<UIButton>();
		buttonNo = this.transform.FindChild("YesNo/NoSmall").GetComponent<UIButton>();
		buttonYesRed = this.transform.FindChild("YesNo2/YesSmallRed").GetComponent<UIButton>();
		buttonNoRed = this.transform.FindChild("YesNo2/NoSmall").GetComponent<UIButton>();
		buttonDetail = this.transform.FindChild("DetailOk/Detail").GetComponent<UIButton>();
		buttonDetailOk = this.transform.FindChild("DetailOk/OkSmall").GetComponent<UIButton>();

		dialogBg = this.transform.FindChild ("DialogBg").GetComponent<UISprite> ();
		// The collider starts at the sprite's current size, and autoResizeBoxCollider keeps it
		// matched when the sprite is resized.
		BoxCollider collider = dialogBg.gameObject.AddComponent<BoxCollider> ();
		collider.size = dialogBg.localSize;
		dialogBg.autoResizeBoxCollider = true;

		m_m_UnselectableArea = transform.FindChild ("UnselectableArea").GetComponent<BoxCollider> ();

		m_Camera = GameObject.Find("CommonDialogCamera").GetComponent<CommonDialogCameraSetting>();
		// The panel depth is fixed at 20 here; setDialogDepth can change it later.
		setDialogDepth (20);

		// Hiding at the end of initialize means a freshly initialized dialog is never visible
		// until a Show method is called.
		HideDialog();
	}

	public void setDialogDepth(int depth) {
		panelDialog.depth = depth;
	}
	
	public void setCameraDepth(int depth) {
		m_Camera.setDepth (depth);
	}

	public void ShowDialogOk(){
		ShowDialog (ButtonType.OkButton);
	}

	public void ShowDialogYesNo(){
		ShowDialog (ButtonType.YesNoButton);
	}

	public void ShowDialogYesNoRed() {
		ShowDialog (ButtonType.YesNoRedButton);
	}

	public void ShowDialogDetailOk(){
		ShowDialog (ButtonType.DetailOkButton);
	}

	public void ShowDialogNone(){
		ShowDialog (ButtonType.NoneButton);
	}

	public virtual void ShowDialog(ButtonType type){
		m_State = State.ClickNone;
		// Both events are cleared here, so EventOnClickYes and EventOnClickNo must be set after
		// ShowDialog, not before, or they are lost.
		m_EventOnClickYes = null;
		m_EventOnClickNo = null;
		
		// 表示
		panelDialog.gameObject.SetActive (true);
		
		// The label is activated only when initialize found one; the Text property uses the same
		// null check.
		if (labelText != null) {
			labelText.gameObject.SetActive(true);
		}
		
		// 初期は全部非アクティブにする
		buttonYes.gameObject.SetActive(false);
		// Every button is switched off first, so buttons from the previous dialog type never stay
		// visible; for example, Yes/No followed by Ok shows only OK.
		buttonNo.gameObject.SetActive(false);
		buttonOk.gameObject.SetActive(false);
		buttonDetail.gameObject.SetActive(false);
		buttonDetailOk.gameObject.SetActive(false);
		buttonYesRed.gameObject.SetActive (false);
		buttonNoRed.gameObject.SetActive (false);

		// タイプによって表示を決める
		switch (type){
			case ButtonType.YesNoButton:
				buttonYes.gameObject.SetActive(true);
				buttonNo.gameObject.SetActive(true);
				break;
			case ButtonType.OkButton:
				buttonOk.gameObject.SetActive(true);
				break;
			case ButtonType.DetailOkButton:
				buttonDetail.gameObject.SetActive(true);
				buttonDetailOk.gameObject.SetActive(true);
				break;
			case ButtonType.YesNoRedButton:
				buttonYesRed.gameObject.SetActive (true);
				buttonNoRed.gameObject.SetActive (true);
				break;
			default:
				//何もない
				break;
		}
	}

	/// <summary>
	/// Hiding deactivates the panel only; state and events are kept until the next ShowDialog or
	/// ResetState.
	/// </summary>
	public void HideDialog(){
		// 非表示
		panelDialog.gameObject.SetActive(false);
	}

	public void ResetState() {
		m_State = State.ClickNone;
	}
	
	// ダイアログのイベントをリセット
	public void ResetEvent()
	{
		// Clears both events through their properties; ShowDialog clears the same two fields
		// directly.
		EventOnClickYes = null;
		EventOnClickNo = null;
	}

	public void activeUnselectableArea(bool flag) {
		m_m_UnselectableArea.enabled = flag;
	}

	public void SetTextFromDefine(string define){
		FixedTextData.Param param = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName (define);
		// Looks up the fixed-text entry by define name and routes its message through the Text
		// setter.
		Text = param.message;
	}

	/// <summary>
	/// OK is treated as yes: it sets ClickYes and runs EventOnClickYes, so IsPressedYes is true
	/// after OK.
	/// </summary>
	public void OnClickOk(){
		OnClickYes ();
	}

	/// <summary>
	/// The state is set before the event runs, so an event handler that reads state already sees
	/// ClickYes.
	/// </summary>
	public void OnClickYes(){
		m_State = State.ClickYes;
		
		if (EventOnClickYes != null){
			EventOnClickYes.Execute();
		}
	}
	
	public void OnClickNo(){
		m_State = State.ClickNo;
		
		if (EventOnClickNo != null){
			EventOnClickNo.Execute();
		}
	}


	public State state{
		get{ return m_State; }
	}

	/// <summary>
	/// When no label exists, setting the text does nothing and reading it returns an empty string.
	/// </summary>
	public virtual string Text{
		set{
			if (labelText != null) {
				labelText.text = value;
			}
		}
		get{
			if (labelText != null) {
				return labelText.text;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// True after either yes or no; ClickNone is the only state that counts as not pressed.
	/// </summary>
	public virtual bool IsPressed{
		get{ return m_State != State.ClickNone; }
	}
	
	public virtual bool IsPressedYes{
		get{ return m_State == State.ClickYes; }
	}
	
	public virtual bool IsPressedNo{
		get{ return m_State == State.ClickNo; }
	}

	public EventDelegate EventOnClickYes
	{
		get { return m_EventOnClickYes; }
		set{ m_EventOnClickYes = value; }
	}
	
	public EventDelegate EventOnClickNo
	{
		get { return m_EventOnClickNo; }
		set{ m_EventOnClickNo = value; }
	}

}
