/*
 * A farm confirm dialog that picks one of four content objects under a FarmConfirmDialog child and
 * shows it with the inherited button layouts. Awake wires the widgets in place of the base
 * initialize. The first SetActiveObject call runs Initialize, which fills the content list, hides
 * everything and sets the inner panel depth. Show methods that take no content object change only
 * the buttons and leave the last selected content as it was. SetLabelText edits labels inside the
 * currently selected content.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmConfirmDialog : ConfirmDialog {

	public GameObject PlantRecoveryConfirm;
	public GameObject PlantSeedConfirm;
	public GameObject UseItemFullGrowthConfirm;
	public GameObject UseItemFullRecoveryConfirm;

	private List<GameObject> m_ObjectList;
	private UIPanel m_Panel;

	private bool m_Init;

	protected GameObject m_ActiveObject;
	
	protected override void Awake ()
	{
		// The buttons, background and content are wired from the FarmConfirmDialog child.
		// labelText and m_Camera are not set here.
		panelDialog		= GetComponent<UIPanel>();

		Transform ConfirmBody = transform.FindChild("FarmConfirmDialog");
		m_Panel = ConfirmBody.GetComponent<UIPanel>();
		buttonOk	= ConfirmBody.FindChild("Ok/ConfirmOk").GetComponent<UIButton>();
		buttonYes	= ConfirmBody.FindChild("YesNo/Yes").GetComponent<UIButton>();
		buttonNo	= ConfirmBody.FindChild("YesNo/No").GetComponent<UIButton>();

		PlantRecoveryConfirm = ConfirmBody.FindChild("PlantRecoveryConfirm").gameObject;
		PlantSeedConfirm = ConfirmBody.FindChild("PlantSeedConfirm").gameObject;
		UseItemFullGrowthConfirm = ConfirmBody.FindChild("UseItemFullGrowthConfirm").gameObject;
		UseItemFullRecoveryConfirm = ConfirmBody.FindChild("UseItemFullRecoveryConfirm").gameObject;
        dialogBg = ConfirmBody.FindChild("DialogBg").GetComponent<UISprite>();
        BoxCollider dialogBgBox = dialogBg.gameObject.AddComponent<BoxCollider>();
        dialogBgBox.size = dialogBg.localSize;
        dialogBg.autoResizeBoxCollider = true;

		// The list starts empty, and Initialize fills it on first use.
		m_ObjectList = new List<GameObject>();
	}

	protected void SetActiveObject(GameObject activeObj)
	{
		if (!m_Init)
		{
			Initialize();
		}

		m_ActiveObject = activeObj;

		foreach(GameObject obj in m_ObjectList) 
		{
			// Only the object that was passed is activated. Passing null, or an object not in the
			// list, hides all four.
			obj.SetActive(obj == activeObj);
		}
	}

	public void startTutorial()
	{
		buttonYes.setColliderEnaibled(false);
		buttonNo.setColliderEnaibled(false);
	}

	public void Initialize()
	{
		m_Panel.depth = 10;
		m_State = State.ClickNone;

		// partsÇÕè¡Ç∑
		m_ObjectList.Add(this.PlantRecoveryConfirm);
		m_ObjectList.Add(this.PlantSeedConfirm);
		m_ObjectList.Add(this.UseItemFullGrowthConfirm);
		m_ObjectList.Add(this.UseItemFullRecoveryConfirm);

		foreach(GameObject obj in m_ObjectList) 
		{
			obj.SetActive(false);
		}
		// This deactivates the dialog's own object. The ShowDialog call that follows
		// SetActiveObject turns it back on through panelDialog, which Awake took from this same
		// object.
		base.gameObject.SetActive(false);

		m_ActiveObject = null;
		m_Init = true;
	}

	public override void Start ()
	{
	}

	public void ShowPlantRecoveryConfirm()
	{
		SetActiveObject(this.PlantRecoveryConfirm);
		ShowDialogYesNo();
	}

	public void ShowPlantSeedConfirm()
	{
		SetActiveObject(this.PlantSeedConfirm);
		ShowDialogYesNo();
	}

	public void ShowShopBuyCompletion()
	{
		ShowDialogOk();
	}

	public void ShowShopBuyConfirm()
	{
		ShowDialogYesNo();
	}

	public void ShowShopCoinError()
	{
		ShowDialogNone();
	}

	public void ShowUseItemFullGrowthConfirm()
	{
		SetActiveObject(UseItemFullGrowthConfirm);
		ShowDialogYesNo();
	}

	public void ShowUseItemFullRecoveryConfirm()
	{
		SetActiveObject(UseItemFullRecoveryConfirm);
		ShowDialogYesNo();
	}

	public void ShowUseItemGrowthConfirm()
	{
		ShowDialogYesNo();
	}

	public void ShowUseItemRecoveryConfirm()
	{
		ShowDialogYesNo();
	}

	public void SetLabelText(string labelName, string newText)
	{
        // Needs an earlier SetActiveObject call, because m_ActiveObject is null until then. Every
        // label under it whose GameObject name matches gets the new text, and nothing changes if
        // no name matches.
        UILabel[] labels = m_ActiveObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            if (label.gameObject.name == labelName)
            {
                label.text = newText;
            }
        }
	}
    public void SetLabelTextFromDefine(string labelName, string defineName)
    {
        FixedTextData.Param param = FixedData.instance.textData.findFromDefineName(defineName);
        SetLabelText(labelName, param.message);
    }
}
