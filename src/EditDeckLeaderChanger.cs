/*
 * Keeps one deck's leader marker in line with its cards. On Start and on each later enable it
 * moves the leader to the first filled slot if the current leader slot is empty, then shows the
 * leader icon. leaderChange sets the leader from a tapped slot's name.
 */
using UnityEngine;

public class EditDeckLeaderChanger : MonoBehaviour {

	public EditDeckItem m_EditDeckItem;
	/// <summary>
	/// Set at the end of Start, so OnEnable skips the first activation, which Start already covers.
	/// </summary>
	bool isInit = false;


    // Use this for initialization
    void Awake () {
		m_EditDeckItem = GetComponent<EditDeckItem>();
	}
	
	// 読み込んだ段階で初期化しておく
	void Start(){
		leaderReset();
		leaderSet();
		isInit = true;
	}
	
	
	void OnEnable(){
		if( isInit ) {
			leaderReset();
			leaderSet();
		}
	}
	/// <summary>
	/// 選択したマスをリーダーに設定
	/// </summary>
	/// <param name="selectObj">Select object.</param>
	public void leaderChange( GameObject selectObj ) {
		// Slot objects are named "00", "01" and so on by EditDeckItem.initialize, so the parsed
		// name is the slot index.
		int i_num = int.Parse(selectObj.name);
        m_EditDeckItem.DeckData.deckLeader = i_num;
		leaderSet();
	}
	/// <summary>
	/// リーダーがいるかどうかをチェック
	/// </summary>
	/// <returns><c>true</c>, リーダーいたらね, <c>false</c>,リーダーいない.</returns>
	bool leaderCheck() {
        int i_leader = m_EditDeckItem.DeckData.deckLeader;
        return (!string.IsNullOrEmpty(m_EditDeckItem.DeckData.uniqueId[i_leader]));
	}
	/// <summary>
	/// リーダーがいないときにいる位置をリーダーに設定
	/// </summary>
	void leaderReset() {
		if( leaderCheck()) {
			return;
		}
		
		// If every slot is empty, the leader index is left unchanged.
		for( int i=0;i<m_EditDeckItem.EditCardItem.Length;i++){
			if( !string.IsNullOrEmpty( m_EditDeckItem.DeckData.uniqueId[i] ) ) {
                m_EditDeckItem.DeckData.deckLeader = i;
				leaderSet();
				return;
			}
		}
	}
	
	/// <summary>
	/// アイコンに表示するかどうか
	/// </summary>
	public void leaderSet() {
		//リーダーアイコンは全部隠しとく
		hideAllLeaderIcon();
		// Only slots with CardData have their icons hidden, and nothing is marked when no slot has
		// CardData.
		if( !checkCardSet()) {
			return;
		}
        int i_leader        = m_EditDeckItem.DeckData.deckLeader;
		m_EditDeckItem.EditCardItem[i_leader].activeLeader();
	}

	bool checkCardSet() {
		for( int i=0;i<m_EditDeckItem.m_EditCardArray.Length;i++ ){
			if(m_EditDeckItem.m_EditCardArray[i].CardData != null){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// アイコンに表示する 排他
	/// </summary>
	void hideAllLeaderIcon()
    {
        for( int i=0;i<m_EditDeckItem.m_EditCardArray.Length;i++){
            if(m_EditDeckItem.m_EditCardArray[i].CardData != null){
				m_EditDeckItem.m_EditCardArray[i].deactiveLeader();
			}
		}
	}
}
