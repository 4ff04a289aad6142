/*
 * On Awake, wires the ViewInformationDetail child button to activate the Information object found
 * under Title and to play the tap sound.
 */
using UnityEngine;

public class TitleInfoListObj : MonoBehaviour {
	public GameObject m_InfoDialog;
	private void Awake(){
		UIButton viewInfobutton = transform.FindChild("ViewInformationDetail").GetComponent<UIButton>();

		m_InfoDialog = GameObject.Find("Title").transform.Find("TitleInformationListSD.psd/Information").gameObject;
		

		EventDelegate.Set(viewInfobutton.onClick,() =>
		                  {
			m_InfoDialog.SetActive(true);
			CommonSEPlayer.findComponent().playTap();
		});
	}

}
