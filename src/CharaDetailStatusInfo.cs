/*
 * Fills the right-hand labels of the character detail screen from a CardData. Awake finds two
 * labels under each of two group children. Both public setters share setDataImpl, which resolves
 * the type name and brand name through FixedData lookups. They differ only in the last label:
 * setData shows maxLv, while setDataForCollection shows lv.
 */
using UnityEngine;

/// <summary>
/// シーン上のキャラ詳細の右側のメーター制御スクリプト.
/// </summary>
public class CharaDetailStatusInfo : MonoBehaviour
{
	/// <summary>
	/// キャラのタイプ名.
	/// </summary>
	public UILabel m_CharaClassName;

	/// <summary>
	/// キャラのブランド名.
	/// </summary>
    public UILabel m_CharaMaturityName;

	/// <summary>
	/// キャラの経験値数.
	/// </summary>
    public UILabel m_CharaExpNum;

	/// <summary>
	/// キャラの最大レベル.
	/// </summary>
    public UILabel m_CharaLvMaxNum;
	
	/// <summary>
	/// Awake.
	/// </summary>
    private void Awake()
    {
		string base1 = "CharaStatusGroup1/";
        // These public fields are reassigned here, so any inspector value is replaced by the child
        // found at the path.
        m_CharaClassName = transform.FindChild( base1 + "CharaClassName" ).GetComponent<UILabel>();
		m_CharaMaturityName = transform.FindChild( base1 + "CharaMaturityName" ).GetComponent<UILabel>();

		string base2 = "CharaStatusGroup2/";
		m_CharaExpNum = transform.FindChild( base2 + "CharaExpNum" ).GetComponent<UILabel>();
		m_CharaLvMaxNum = transform.FindChild( base2 + "CharaLvMaxNum" ).GetComponent<UILabel>();
    }

	/// <summary>
	/// データをセットする.
	/// </summary>
	/// <param name="i_CardData">セットするデータ.</param>
	public void setData( CardData i_CardData ) {
		setDataImpl( i_CardData );
		m_CharaExpNum.text			= i_CardData.exp.ToString();
		// The normal detail view shows the maximum level in this label.
		m_CharaLvMaxNum.text		= i_CardData.maxLv.ToString();
	}
	
	/// <summary>
	/// データをセットする.
	/// </summary>
	/// <param name="i_CardData">セットするデータ.</param>
	public void setDataForCollection( CardData i_CardData ) {
		setDataImpl( i_CardData );
		m_CharaExpNum.text			= i_CardData.exp.ToString();
		// The collection view puts the current level into the same label that otherwise holds
		// maxLv.
		m_CharaLvMaxNum.text		= i_CardData.lv.ToString();
	}
	
	/// <summary>
	/// データをセットする.
	/// </summary>
	/// <param name="i_CardData">セットするデータ.</param>
	private void setDataImpl( CardData i_CardData ) {
		// The card's type id is resolved through FixedData. The name of the matching entry becomes
		// the class label.
		string cardTypeName = FixedData.instance.cardTypeData.findFromTypeId( i_CardData.param.type ).name;
		m_CharaClassName.text		= cardTypeName;
		// Brand id lookup works the same way, and the brand's name fills the maturity label.
		FixedBrandData.Param brandParam = FixedData.instance.brandData.findFromBrandId( i_CardData.param.brandId );
		m_CharaMaturityName.text	= brandParam.name;		
	}
}
