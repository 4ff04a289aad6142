/*
 * Holds the fusion selection: one base card and five material slots that may be null. Costs, total
 * exp, limit-break state and the exp cap are recomputed on every read from materialExistList,
 * which skips empty slots. getRequestData rolls a random success rate, builds the API request,
 * scales exp by that rate and clamps it to the cap.
 */
using UnityEngine;

public class HybridData : MonoBehaviour 
{
	private CardData[] m_MaterialCardArray = new CardData[5];
	
	private CardData m_BaseCard;
	
	public CardData baseCard
	{
		get{ return m_BaseCard; }
		set{ m_BaseCard = value; }
	}
	
	public CardData[] materialCardList
	{
		get{ return m_MaterialCardArray; }
		set{ m_MaterialCardArray = value; }
	}
	
	private int m_OldLv;
	private int m_OldMaxLv;
	private int m_OldExp;
	private int m_OldHp;
	private int m_OldAtk;
	
	private FixedHybridRateData.Param m_RateData;
	
	public int oldLv{ get{ return m_OldLv; } }
	public int oldMaxLv{ get{ return m_OldMaxLv; } }
	public int oldExp{ get{ return m_OldExp; } }
	public int oldHp{ get{ return m_OldHp; } }
	public int oldAtk{ get{ return m_OldAtk; } }
	
	/// <summary>
	/// This is the exp needed for the max level (plus limit-break levels when they apply) on the
	/// base card's level curve. It requires a non-null baseCard.
	/// </summary>
	private int expCap
	{
		get{
			int maxLvCap = baseCard.maxLv;
			if( isLimitBreak ) {
				maxLvCap += GlobalDefine.HYBRID_LIMIT_BREAK_LEVEL;
			}
			
			return calvonor.SingletonMono<FixedData>.instance.levelCurveData.getExp( baseCard.param.levelCurveId, maxLvCap, baseCard.param.levelCap );
		}
	}
	
	public FixedHybridRateData.Param rateData
	{
		 get{ return m_RateData; }
	}
	public void initializeSetCard()
	{
		initializeBase();
		initializeMaterial();
	}
	
	public void initializeMaterial()
	{
		for( int i = 0; i < m_MaterialCardArray.Length; i++ ) {
			m_MaterialCardArray[i] = null;
		}
	}
	
	public void initializeBase()
	{
		m_BaseCard = null;
	}
	
	public bool isPossibleHybrid()
	{
		// Fusion needs a base card and at least one filled material slot.
		if( baseCard == null || materialExistList.Length <= 0 ) {
			return false;
		}
		
		return true;
	}
	
	public void memoryOldStatus()
	{
		// Requires a base card. The saved values are the "before" stats for later comparison.
		m_OldLv = baseCard.lv;
		m_OldMaxLv = baseCard.maxLv;
		m_OldExp = baseCard.exp;
		m_OldHp = baseCard.hp;
		m_OldAtk = baseCard.attack;
	}
	
	private void acceptRate()
	{
		// A uniform roll in [0, 1] selects the rate entry. rateData holds the entry from the most
		// recent getRequestData.
		float rateValue = UnityEngine.Random.Range( 0.0f, 1.0f );
		m_RateData = calvonor.SingletonMono<FixedData>.instance.hybridRateData.getRateData(rateValue);
	}
	
	public int costWater
	{
		get{
			if( baseCard == null ) {
				return 0;
			}
			
			if( materialExistList.Length <= 0 ) {
				return 0;
			}
			
			float rateValue = GlobalDefine.HYBRID_COST_WATER_RATE;
			// The cost scales with base level. With a rate of 1.5, level 20 costs 30.
			return (int)Mathf.RoundToInt( baseCard.lv * rateValue );
		}
	}
	
	public int costManure
	{
		get{
			if( baseCard == null ) {
				return 0;
			}
			
			if( materialExistList.Length <= 0 ) {
				return 0;
			}
			
			float rateValue = GlobalDefine.HYBRID_COST_MANURE_RATE;
			return (int)Mathf.RoundToInt( baseCard.lv * rateValue );
		}
	}
	
	public int totalExp
	{
		get{
			if( baseCard == null ) {
				return 0;
			}
			
			int totalExp = 0;
			for( int i = 0; i < materialExistList.Length; i++ ) {
				var card = materialExistList[i];
				
				// Each material gives level × its exp parameter, times the type bonus when its
				// type matches the base. For example, level 10, exp 30 and a bonus of 1.5 give
				// 450, truncated per card.
				int lvValue = card.lv;
				int expValue = card.param.exp;
				
				float bonusValue = (baseCard.param.type == card.param.type) ? GlobalDefine.HYBRID_TYPE_BONUS : 1.0f; 
				
				totalExp += (int)(lvValue * expValue * bonusValue);
			}
			
			// Clamped so the base never passes the cap. With base exp 900 and cap 1000, a sum of
			// 300 becomes 100.
			if( baseCard.exp + totalExp > expCap ) {
				totalExp = expCap - baseCard.exp;
			}
			
			
			return totalExp;
		}
	}
	
	public bool isLimitBreak
	{
		get{
			int count = 0;
			// A limit break needs at least one material with the base's cardId, and the base must
			// be at its current max level but still below its level cap.
			for( int i = 0; i < materialExistList.Length; i++ ) {
				if( materialExistList[i].cardId != baseCard.cardId ) {
					continue;
				}
				
				count ++;
			}
			
			if( count <= 0 ) {
				return false;
			}
			
			return baseCard.lv == baseCard.maxLv && baseCard.param.levelCap > baseCard.lv;
		}
	}
	
	public CardData[] materialExistList
	{
		get{
			var list = new System.Collections.Generic.List<CardData>();
			
			for( int i = 0; i < materialCardList.Length; i++ ) {
				if( materialCardList[i] == null ) {
					continue;
				}
				
				list.Add( materialCardList[i] );
			}
			
			return list.ToArray();
		}
	}
	
	public CardHybridAPI.Request getRequestData()
	{
		var request = new CardHybridAPI.Request();
		
		// Must run first so rateData is set before exp is scaled.
		acceptRate();
		
		request.base_card_id = baseCard.uniqueId;
		
		var list = new System.Collections.Generic.List<string>();
		
		foreach( var card in materialExistList ) {
			list.Add( card.uniqueId );
		}
		
		request.material_card_ids = list.ToArray();
		
		request.cost_water = costWater;
		request.cost_manure = costManure;
		
		request.exp = (int)(totalExp * rateData.hybridRate);
		
		// Clamped again after scaling by the rate.
		if( baseCard.exp + request.exp > expCap ) {
			request.exp = expCap - baseCard.exp;
		}
		
		request.is_broken_limit_level = isLimitBreak;
		
		return request;
	}
}
