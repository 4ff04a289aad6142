/*
 * Shows a dialog with Yes/No buttons, an Ok button or no buttons, records which button was clicked
 * in m_State and runs an optional EventDelegate for each answer. initialize looks up the child
 * widgets by path and leaves the dialog hidden. Each ShowDialog call resets the state and clears
 * both events, so callers must set EventOnClickYes and EventOnClickNo after showing the dialog.
 * Callers can poll IsPressed, IsPressedYes or IsPressedNo, or react through the events. The state
 * stays set until ResetState or the next ShowDialog.
 */
using UnityEngine;

public class ConfirmDialog : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);

	public UIPanel panelDialog;
	public UILabel labelText;

	public UIButton buttonOk;

	public UIButton buttonYes;
	public UIButton buttonNo;

    public UISprite dialogBg;

	public CommonDialogCameraSetting m_Camera;

	// ƒ_ƒCƒAƒƒO‚ÌŒ‹‰Ê
	public State m_State = State.ClickNone;

	public enum ButtonType
	{
		YesNoButton = 0,
		OkButton,
		NoneButton,
	}

	public enum State
	{
		ClickNone = 0,
		ClickYes,
		ClickNo,
	}

	public State state{ get { return m_State; } }
	public virtual string Text {
		get {
			if (labelText != null)
			{
				return labelText.text;
			}
			return string.Empty;
		}
		set {
			if (labelText != null)
			{
				labelText.text = value;
			}
		}
	}

	public virtual bool IsPressed
	{
		get
		{
			return (m_State != State.ClickNone);
		}
	}

	public virtual bool IsPressedYes
	{
		get
		{
			return (m_State == State.ClickYes);
		}
	}

	public virtual bool IsPressedNo
	{
		get
		{
			return (m_State == State.ClickNo);
		}
	}

	protected EventDelegate m_EventOnClickYes;
	public EventDelegate EventOnClickYes
	{
		set { m_EventOnClickYes = value; }
		get { return m_EventOnClickYes; }
	}

	protected EventDelegate m_EventOnClickNo;
	public EventDelegate EventOnClickNo
	{
		set { m_EventOnClickNo = value; }
		get { return m_EventOnClickNo; }
	}

	protected virtual void Awake () {
	}

	public virtual void Start () {
	}

	/// <summary>
	/// Children are found by fixed paths under this transform, and the camera is found by its
	/// object name, so all of these objects must exist before this runs.
	/// </summary>
	public virtual void initialize () {
		panelDialog = GetComponent<UIPanel>();
		labelText   = transform.FindChild("Body").GetComponent<UILabel>();

		buttonOk    = transform.FindChild("Ok/OkSmall").GetComponent<UIButton>();
		buttonYes   = transform.FindChild("YesNo/YesSmall").GetComponent<UIButton>();
		buttonNo    = transform.FindChild("YesNo/NoSmall").GetComponent<UIButton>();
        dialogBg    = transform.FindChild("DialogBg").GetComponent<UISprite>();
        // Gives the background sprite a BoxCollider sized to the sprite, and autoResizeBoxCollider
        // keeps the collider in step with later size changes.
        BoxCollider box = dialogBg.gameObject.AddComponent<BoxCollider>();
        box.size = dialogBg.localSize;
        dialogBg.autoResizeBoxCollider = true;

		m_Camera    = GameObject.Find("CommonDialogCamera").GetComponent<CommonDialogCameraSetting>();

		// Depth 20 is set before hiding, so the panel already has this depth when it is first
		// shown.
		setDialogDepth(20);
		HideDialog();
	}

	public void setDialogDepth(int depth)
	{
		panelDialog.depth = depth;
	}

	public void setCameraDepth(int depth)
	{
		m_Camera.setDepth(depth);
	}
	
	public void ShowDialogOk() {
		ShowDialog(ButtonType.OkButton);
	}
	
	public void ShowDialogYesNo() {
		ShowDialog(ButtonType.YesNoButton);
	}
	
	public void ShowDialogNone() {
		ShowDialog(ButtonType.NoneButton);
	}

	public virtual void ShowDialog(ButtonType type)
	{
		// Clearing the events here means any handler assigned before this call is dropped.
		m_State = State.ClickNone;
		this.m_EventOnClickYes = null;
		this.m_EventOnClickNo  = null;

		panelDialog.gameObject.SetActive(true);
		if (labelText != null)
		{
			labelText.gameObject.SetActive(true);
		}

		// Œ©‚¦‚ÄŽg‚í‚È‚¢‚Ì‚Í‚±‚Á‚¿‚É‚¨‚µ‚řo‚·H
		buttonYes.gameObject.SetActive(false);
		// All three buttons are hidden first, so buttons from an earlier type never stay visible.
		// The switch then enables only the buttons for the given type, and NoneButton enables
		// none.
		buttonNo.gameObject.SetActive(false);
		buttonOk.gameObject.SetActive(false);

		// —Ž‚¿‚Äˆ—
		switch (type)
		{
			case ConfirmDialog.ButtonType.YesNoButton:
				buttonYes.gameObject.SetActive(true);
				buttonNo.gameObject.SetActive(true);
				break;

			case ConfirmDialog.ButtonType.OkButton:
				buttonOk.gameObject.SetActive(true);
				break;

			default:
				// NoneButton‚Ìê‡‚Í¢ŠE‚Ì‚ÇŠŽŒ‘‚Å•ÂŽ·‚·‚é‚Ì‚ÅI—¹
				break;
		}
	}

	public void HideDialog()
	{
		panelDialog.gameObject.SetActive(false);
	}

	public void ResetState()
	{
		m_State = State.ClickNone;
	}

	public void ResetEvent()
	{
		this.EventOnClickYes = null;
		this.EventOnClickNo  = null;
	}

	public void SetTextFromDefine(string define)
	{
		// Replaces the body text with the message stored under the given define name in
		// FixedData's text table.
		FixedTextData.Param param = FixedData.instance.textData.findFromDefineName(define);
                         
		this.Text = param.message;
	}

	public void OnClickOk()
	{
		// Ok counts as Yes: it sets ClickYes and runs EventOnClickYes.
		OnClickYes();
	}

	public void OnClickYes()
	{
		// The state is set before the handler runs, so a handler that reads IsPressedYes already
		// sees true.
		m_State = State.ClickYes;
		if (EventOnClickYes != null)
		{
			EventOnClickYes.Execute();
		}
	}
	
	public void OnClickNo()
	{
		m_State = State.ClickNo;
		if (EventOnClickNo != null)
		{
			EventOnClickNo.Execute();
		}
	}
}
