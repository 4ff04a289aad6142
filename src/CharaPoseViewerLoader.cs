using UnityEngine;

/// <summary>
/// カード立ち絵表示スクリプト.
/// </summary>
public class CharaPoseViewerLoader : MonoBehaviour
{
	/// <summary>
	/// カードID.
	/// </summary>
	private int m_CardId;

	/// <summary>
	/// カード立ち絵表示スクリプト.
	/// </summary>
	private CharaPoseViewer m_CharaPoseViewer;

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake() {
		// The viewer is found by scene object name; if it is not there, taps on this loader do
		// nothing.
		GameObject parentObjForPoseViewer = GameObject.Find( "CommonCharaAllViewSD.psd" );
		if( parentObjForPoseViewer != null ) {
			m_CharaPoseViewer = parentObjForPoseViewer.GetComponent<CharaPoseViewer>();
		}
	}

	private void OnClick() {
		if( m_CharaPoseViewer == null ) {
			return;
		}
		// The viewer only fades and shows the view; the pose image must already be loaded through
		// CharaPoseViewer.load.
		m_CharaPoseViewer.showWithFade( m_CardId );
	}

	/// <summary>
	/// データセット.
	/// </summary>
	/// <param name="cardId">カードID.</param>
	public void setData( int cardId ) {
		// Setting the id does not load anything; it only chooses which card the next tap will
		// show.
		m_CardId = cardId;
	}
}
