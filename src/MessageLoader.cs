/*
 * Fills the UILabel on this object with text from fixed data, looked up by define name.
 */
using UnityEngine;

using calvonor;

/// <summary>
/// FixedData.textDataの文字列を取得し、UILabelで表示を行う
/// 1.このクラスをUILabelにアタッチ
/// 2.MessageLoader.loadMessage()に適切なFixedDataのdefineNameを渡して呼び出して、文字列を取得し、表示を行う
/// </summary>
public class MessageLoader : MonoBehaviour {
	
	private UILabel m_Label;
	
	private void Awake() {
		m_Label = GetComponent<UILabel>();
	}
	
	public void loadMessage(string i_DefineName)
	{
		if( string.IsNullOrEmpty(i_DefineName) ) {
			Debug.LogError("loadMessage Define is Null or Empty");
			return;
		}
		
		// The label is fetched again in case this is called before Awake has run.
		if( m_Label == null ) {
			m_Label = GetComponent<UILabel>();
		}
		
		m_Label.text = SingletonMono<FixedData>.instance.textData.findFromDefineName(i_DefineName).message;		
	}
}
