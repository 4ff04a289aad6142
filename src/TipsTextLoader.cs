/*
 * Fills the attached label with a random tip from the Chara or Shop sheet of the fixed tip data.
 */
using UnityEngine;
using calvonor;

/// <summary>
/// チップステキストをロード
/// </summary>
public class TipsTextLoader : MonoBehaviour
{
  public enum TipsType
  {
    CHARA = 0,
    SHOP,

  };

  UILabel m_Text;

  void Awake()
  {
    m_Text = GetComponent<UILabel>();
  }

  /// <summary>
  /// ランダムでチップスをロードする
  /// </summary>
  public void loadTipsAtRandom(TipsType type)
  {
    string str = string.Empty;
    FixedTipsTextData data = SingletonMono<FixedData>.instance.tipsTextData;
    FixedTipsTextData.Sheet Sheet = null;
    int tips_id = 0;
    switch (type)
    {
      case TipsType.CHARA:
        Sheet = data.findFromTableName("Chara");
        break;
      case TipsType.SHOP:
        Sheet = data.findFromTableName("Shop");
        break;
      // An unknown enum value clears the label.
      default:
        m_Text.text = str;
        return;
    }
    // Picks an id from 1 to the sheet's entry count. With 5 entries, Random.Range(1, 6) returns 1
    // to 5, because the integer upper bound is exclusive.
    tips_id = Random.Range(1, Sheet.list.Count + 1);
    FixedTipsTextData.Param param = Sheet.findFromTipsId(tips_id);
    str = param.text;
    m_Text.text = str;
  }
}
