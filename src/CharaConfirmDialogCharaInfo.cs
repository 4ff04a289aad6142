/*
 * Fills a card detail panel. Awake binds its labels by child name and attaches a thumbnail loader.
 * setup or setupForCollection then writes a card's stats, rarity and skill into the labels and
 * picks a thumbnail style, and refresh later reloads only the thumbnail in the style the last
 * setup chose. The two flags carry that choice between calls, so one of the setup methods must run
 * before refresh.
 */
using UnityEngine;

/// <summary>
/// 武器確認ダイアログのうち,武器の詳細を作る部分.
/// </summary>
public class CharaConfirmDialogCharaInfo : MonoBehaviour {

	public UILabel m_AttackNum;
	public UILabel m_CharaCostNum;
	public UILabel m_CharaHpNum;
	public UILabel m_CharaName;
	public UILabel m_CharaLvNum;
	public UILabel m_CharaRarity;
	/*スキル*/
	// 説明のUIパネル
	public UILabel m_SkillExplain;
	public UILabel m_SkillManaCostNum;
	public UILabel m_SkillName;

	public ThumbImageLoader m_CharaThumb;

	/// <summary>
	/// Thumbnail style recorded by setup and setupForCollection; refresh reads both flags to redraw
	/// the thumbnail the same way.
	/// </summary>
	bool m_UseDeckThumb;
	bool m_IsCollection;


	/// <summary>
	/// 初期化.
	/// </summary>
	void Awake() {
		// 各種アタッチオブジェクト
		m_AttackNum = transform.FindChild( "CharaAttackNum" ).GetComponent<UILabel>();
		// Each label is looked up by child name and replaces anything assigned in the inspector,
		// so a renamed child makes FindChild return null and the GetComponent call throw.
		m_CharaCostNum = transform.FindChild( "CharaCardCostNum" ).GetComponent<UILabel>();
		m_CharaHpNum = transform.FindChild( "CharaHpNum" ).GetComponent<UILabel>();
		m_CharaName = transform.FindChild( "CharaName" ).GetComponent<UILabel>();
		m_CharaLvNum = transform.FindChild( "CharaLvNum" ).GetComponent<UILabel>();
		m_CharaRarity = transform.FindChild( "CharaRarity" ).GetComponent<UILabel>();
		m_SkillExplain = transform.FindChild( "CharaSkillExplain" ).GetComponent<UILabel>();
		m_SkillManaCostNum = transform.FindChild( "CharaSkillManaCostNum" ).GetComponent<UILabel>();
		m_SkillName = transform.FindChild( "CharaSkillName" ).GetComponent<UILabel>();
		m_UseDeckThumb = false;
		m_IsCollection = false;

		// The loader is added at runtime and loaded once with no card, before any setup call
		// supplies one.
		m_CharaThumb = transform.FindChild( "CharaThumbImage").gameObject.AddComponent<ThumbImageLoader>();
		m_CharaThumb.loadThumbImage();
	}

	void OnDisable() {
		// Releases the thumbnail whenever the panel is disabled; the next setup or refresh loads
		// it again for a card.
		m_CharaThumb.unload();
	}

	/// <summary>
	/// データを入れる
	/// </summary>
	public void setup( CardData i_CardData, bool i_UseDeckThumb ) {
		m_UseDeckThumb = i_UseDeckThumb;

		setDataImpl( i_CardData );
		// Must follow setDataImpl, which overwrites the level text; for example lv 12 and maxLv 50
		// give "12/50".
		m_CharaLvNum.text += "/" + i_CardData.maxLv;

		m_IsCollection = false;
		m_CharaThumb.loadThumbImage( i_CardData );

		if ( m_UseDeckThumb ) {
			m_CharaThumb.showDeckCharaThumbForList( false );
			m_CharaThumb.activateLockIcon( false );
		}
		else {
			m_CharaThumb.showCommonCharaThumb( false );
			m_CharaThumb.activateLockIcon( false );
		}
	}

	public void setupForCollection( CardData i_CardData ) {
		// Collection entries show the level alone, without the maximum appended.
		setDataImpl( i_CardData );

		m_IsCollection = true;
		m_CharaThumb.loadThumbImage( i_CardData );
		m_CharaThumb.showCollectionThumb();
	}

	void setDataImpl( CardData i_CardData ) {
		FixedCardData.Param cardParam = i_CardData.param;

		// 武器のステータスセット
		m_AttackNum.text = i_CardData.attack.ToString();
		m_CharaCostNum.text = cardParam.cost.ToString();
		m_CharaHpNum.text = i_CardData.hp.ToString();
		m_CharaName.text = cardParam.cardName;
		m_CharaLvNum.text = i_CardData.lv.ToString();
		// Rarity and skill texts come from the FixedData singleton, looked up by the rare and
		// skill ids on the card's fixed parameters.
		FixedRareData.Param rareParam = calvonor.SingletonMono<FixedData>.instance.rareData.findFromRareId( cardParam.rare );
		m_CharaRarity.text = rareParam.rareName;
		FixedSkillData.Param skillParam = calvonor.SingletonMono<FixedData>.instance.skillData.findFromSkillId( cardParam.skillId );
		m_SkillExplain.text = skillParam.description;
		m_SkillManaCostNum.text = skillParam.cost.ToString();
		m_SkillName.text = skillParam.skillName;
	}

	public void refresh( CardData i_CardData ) {
		// Only the thumbnail is reloaded; the labels keep the values written by the last setup
		// call.
		m_CharaThumb.loadThumbImage( i_CardData );

		if ( m_IsCollection ) {
			m_CharaThumb.showCollectionThumb();
		}
		else {
			if ( m_UseDeckThumb ) {
				m_CharaThumb.showDeckCharaThumbForList( false );
				m_CharaThumb.activateLockIcon( false );
			}
			else {
				m_CharaThumb.showCommonCharaThumb( false );
				m_CharaThumb.activateLockIcon( false );
			}
		}
	}

	public void changeLockIcon( bool flag )
	{
		m_CharaThumb.activateLockIcon( flag );
	}
}
