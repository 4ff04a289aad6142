/*
 * Connects the fusion screen to the shared character-select screen. selectBaseCard and
 * selectMaterialCard configure callbacks, the confirm dialog, the list of disabled card IDs and
 * the footer message, then hide this screen and show the list. The callbacks write the choice into
 * HybridData, refresh the slot icons, and call moveToBack to return to preScreen.
 */
using UnityEngine;

public class HybridCharaList : MonoBehaviour 
{
	public CommonCharaSelectScreen m_CharaListScreen;
	public CharaHybridScreen	m_MyScreen;
	
	private HybridData m_HybridData;
	
	void Awake()
	{
		m_MyScreen = gameObject.GetComponent<CharaHybridScreen>();
		m_HybridData = transform.GetComponent<HybridData>();
	}
	
	void Start()
	{
		m_CharaListScreen = GameObject.Find("Common").GetComponent<CommonGUIController>().charaSelectScreen;
	}
	
	void showCardList()
	{
		m_MyScreen.hideScreen();
		m_CharaListScreen.showScreen();
	}
	
	void setupCardListSetting()
	{
		m_CharaListScreen.isMainList = false;
		m_CharaListScreen.isCollectionList = false;
		m_CharaListScreen.charaList.useDeckThumb = false;
		// preScreen is the screen moveToBack shows again after a selection or deselection.
		m_CharaListScreen.preScreen = m_MyScreen;
	}
	
	public void selectBaseCard()
	{
		// The deselect button is offered only when a base card is already chosen.
		m_CharaListScreen.charaList.useDeselectButton = m_HybridData.baseCard == null ? false : true;
		
		m_CharaListScreen.selectCardSetting = changeBaseCard;
		
		m_CharaListScreen.deselectButtonSetting = selectDeselectSetting;
		
		setupCardListSetting();
		m_CharaListScreen.showConfirmDialogSetting = showCharaConfirmDialogSelectBaseSetting;
		
		m_CharaListScreen.disableCardUidSetting = activateButtonBase;
		
		m_CharaListScreen.footerMessageDefine = "MSG_FOOTER_CHARA_HYBRID_BASE_SELECT";
		
		showCardList();
	}
	
	public void selectMaterialCard()
	{
		m_CharaListScreen.charaList.useDeselectButton = false;
		
		
		setupCardListSetting();
		m_CharaListScreen.showConfirmDialogSetting = showCharaConfirmDialogSelectMatSetting;
		
		m_CharaListScreen.disableCardUidSetting = activateButtonMaterial;
		
		// The current five material slots are handed to the list's panel, and changeMaterialCard
		// runs when the selection is confirmed.
		m_CharaListScreen.setupPanel( m_HybridData.materialCardList, changeMaterialCard, true );
		
		m_CharaListScreen.footerMessageDefine = "MSG_FOOTER_CHARA_HYBRID_MATERIAL_SELECT";
		
		showCardList();		
	}
	
	private void changeBaseCard(CardData i_CardData)
	{
		m_HybridData.baseCard = i_CardData;
		
		m_MyScreen.baseCharaItem.loadIcon();
		
		moveToBack();
	}
	
	private void changeMaterialCard()
	{
		var targetPanel = m_CharaListScreen.togetherPanel;
		
		// Copies the panel's picks into the five slots by index, so cardListArray needs at least
		// as many entries as materialCardList.
		for( int i = 0; i < m_HybridData.materialCardList.Length;i ++ ) {
			 m_HybridData.materialCardList[i] = targetPanel.cardListArray[i];
		}
		
		// setData must run before loadIcon so each slot item holds its new card when the thumbnail
		// loads.
		m_MyScreen.materialCharaData.setData();
		
		m_MyScreen.materialCharaData.loadIcon();
		
		moveToBack();
	}
	
	private void selectDeselectSetting()
	{
		m_HybridData.baseCard = null;
		
		m_MyScreen.baseCharaItem.showIcon();
		
		moveToBack();
	}
	
	private void moveToBack()
	{
		m_CharaListScreen.hideScreen();
		m_CharaListScreen.preScreen.showScreen();
	}
	
	public void showCharaConfirmDialogSelectBaseSetting ()
	{
		m_CharaListScreen.charaConfirmDialog.showHybridSelectBaseCharaDialog();
	}
	
	public void showCharaConfirmDialogSelectMatSetting ()
	{
		m_CharaListScreen.charaConfirmDialog.showHybridSelectMaterialCharaDialog();
	}
	
	private System.Collections.Generic.List<string> activateButtonBase()
	{
		// Returns unique IDs the list disables for base selection: any chosen material, cards of
		// category 3 or 4, and cards already at their level cap. A card matching more than one
		// rule is added more than once.
		var list = new System.Collections.Generic.List<string>();
		
		var materialArray = m_HybridData.materialCardList;
		
		for( int i = 0;i < materialArray.Length;i ++ ) {
			if( materialArray[i] == null ) {
				continue;
			}
			
			list.Add( materialArray[i].uniqueId );
			
		}
		
		var cardData = calvonor.SingletonMono<ServerData>.instance.userCardData;
		
		foreach( var card in cardData.cardList ) {
			if( card.cardCategoryType == 3 ||
			    card.cardCategoryType == 4) {
				list.Add( card.uniqueId );
			}
			
			if( card.lv >= card.param.levelCap ) {
				list.Add( card.uniqueId );
			}
		}
		
		return list;
	}
	
	private System.Collections.Generic.List<string> activateButtonMaterial()
	{
		var serverData = calvonor.SingletonMono<ServerData>.instance;
		var cardData = serverData.userCardData;
		
		var list = new System.Collections.Generic.List<string>();
		
		var together = m_CharaListScreen.togetherPanel;
		// When the panel is at its cap, every owned card except those already picked is disabled.
		if( together.checkCap() ) {
			var cardDataTmp = serverData.userCardData;
			foreach( var card in cardDataTmp.cardList ) {
				list.Add( card.uniqueId );
			}
			
			for( int i = 0; i < together.cardListArray.Length;i ++ ) {
				list.Remove( together.cardListArray[i].uniqueId );
			}
			
			return list;
		}
		
		// Below the cap, the base card, locked cards and in-use cards are disabled.
		if( m_HybridData.baseCard != null ) {
			list.Add( m_HybridData.baseCard.uniqueId );
		}
		
		foreach( var card in cardData.cardList ) {
			
			if( card.isLocked ) {
				list.Add( card.uniqueId );
			}
			else if( card.isUsed ) {
				list.Add( card.uniqueId );
			}
		}
		
		return list;
	}
}
