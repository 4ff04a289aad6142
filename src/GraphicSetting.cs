/*
 * HD/SD resolution radio pair backed by the saved resolution value, where 1 means SD and 2 means
 * HD. setup groups the toggles, marks the saved choice and disables the toggle components, leaving
 * the buttons' onClick handlers to drive changes. Tapping the option that is not selected opens a
 * Yes/No dialog; Yes stores the new value, sets dlcVersion to 0, saves and reloads the title
 * scene.
 */
using UnityEngine;

using calvonor;

public class GraphicSetting : MonoBehaviour {

	private readonly int RESOLUTION_TOGLE_GROUP = 11;

	private UIButton m_HDButton;
	private UIButton m_SDButton;

	private UIToggle m_HDToggle;
	private UIToggle m_SDToggle;	

	private void Awake () {
		m_HDButton = transform.FindChild("HDMode").GetComponent<UIButton>();
		m_SDButton = transform.FindChild("SDMode").GetComponent<UIButton>();

		m_HDToggle = m_HDButton.GetComponent<UIToggle>();
		m_SDToggle = m_SDButton.GetComponent<UIToggle>();
	}
	
	public void setup() {
		// ラジオボタンだからグループを作る
		m_HDToggle.group = RESOLUTION_TOGLE_GROUP;
		m_SDToggle.group = RESOLUTION_TOGLE_GROUP;
		
		//-------------
		// 解像度設定
		//-------------
		GraphicSettingsData graphicSettingData = SingletonMono<SaveManager>.instance.graphicSettingsData;
		int resolution = graphicSettingData.resolution;
		// A saved value other than 1 or 2 leaves both toggles off.
		switch( resolution ) {
		case 1:
			m_SDToggle.startsActive = true;
			m_SDToggle.value = true;
			break;
		case 2:
			m_HDToggle.startsActive = true;
			m_HDToggle.value = true;
			break;
		}

		m_SDToggle.enabled = false;
		m_HDToggle.enabled = false;

		// 解像度ラジオボタンにイベント登録
		EventDelegate.Set(m_HDButton.onClick, changeResolutionSettingHD);
		EventDelegate.Set(m_SDButton.onClick, changeResolutionSettingSD);

		// When defaultDeviceResolutionSwitch is false, the HD button is disabled after its handler
		// is set.
		if ( !GlobalDefine.defaultDeviceResolutionSwitch ) {
			m_HDButton.isEnabled = false;
			return;
		}

	}

	// 解像度変更
	private void changeResolutionSettingSD() {
		// Tapping the option that is already selected returns without opening a dialog.
		if (m_SDToggle.value) {
			return;
		}
		changeResolutionSetting(1);
	}

	// 解像度変更
	private void changeResolutionSettingHD() {
		if (m_HDToggle.value) {
			return;
		}
		changeResolutionSetting(2);
	}	

	// 解像度変更
	private void changeResolutionSetting( int resolution ){
		ConfirmDialog	  dialog	 = Dialog.instance.confirm;
		SaveManager		  saveData	 = SaveManager.instance;

		switch (resolution) {
		case 1:
			dialog.SetTextFromDefine("MSG_RESOLUTION_CHANGE_SD");
			break;
		case 2:
			dialog.SetTextFromDefine("MSG_RESOLUTION_CHANGE_HD");
			break;
		}
		
		EventDelegate.Set(dialog.buttonYes.onClick, () => {
			// 解像度設定を保存
			if (saveData != null) {
				saveData.graphicSettingsData.resolution = resolution;
				saveData.versionData.dlcVersion = 0;
				saveData.save();
			}
			ApplicationWrapper.instance.loadLevelWithFadeOut (GlobalDefine.Scene.TITLE);
			dialog.HideDialog();
		});
		// No only hides the dialog, so the toggles keep their current state.
		EventDelegate.Set(dialog.buttonNo.onClick, () =>{ dialog.HideDialog(); } );
		dialog.ShowDialogYesNo();
	}
}
