/*
 * Holds card master rows with their stats, sell values, texts and skill ids, and finds a card by
 * id with a linear scan that throws UnityException when no row matches. skillEntity and
 * attackSkillEntity turn skillId and attackId into skill rows through FixedData's skill data. That
 * lookup runs on every read, so each access repeats the search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：カード
/// Excelで記載したデータをまんま表現したスクリプタブル
/// </summary>
public class FixedCardData : ScriptableObject
{
	/// <summary>
	/// パラメータ
	/// </summary>
	[Serializable]
	public class Param
	{
		public int categoryId;
        public int cardId;
        public string cardName;
        public string family;
        public string forma;
        public int type;
        public int rare;
        public int moveId;
        public int attackId;
		public int skillId;
		public int antibody;
		public int initialHP;
		public int initialAtk;
		public float hpRate;
		public float atkRate;
		public int exp;
		public int cost;
		public int levelCurveId;
		public int initialLimitLevel;
		public int levelCap;
		public int sellWater;
		public int sellManure;
		public string description;
		public string vegeDescription;
        public string speech;
        public string harvestSpeech;
		public int messageId;
        public int brandId;
        public string illustrator;
        public bool isReleased;

        /// <summary>
        /// Resolves skillId; attackSkillEntity below resolves attackId against the same skill
        /// table.
        /// </summary>
        public FixedSkillData.Param skillEntity
        {
			get {
				var skill = FixedData.instance.skillData;
				return skill.findFromSkillId(this.skillId);
			}
        }

		public FixedSkillData.Param attackSkillEntity
		{
			get {
				var skill = FixedData.instance.skillData;
				return skill.findFromSkillId(this.attackId);
			}
		}

		public Param(){
		}
	}

	// スクリプタブルを使うとInspector上で定義したリストが反映されない。
	// シリアライズをつけると干渉してくるので、fieldで普通のフィールドとして定義する。
	public List<Param> param = new List<Param>();

	/// <summary>
	/// カードIDから検索
	/// </summary>
	/// <returns>パラメータ</returns>
	/// <param name="cardId">CardId.</param>
	public FixedCardData.Param findFromCardId(int cardId)
	{
		// A later row with a duplicate cardId is never reached, because the first match in list
		// order is returned.
		for (int i = 0; i < this.param.Count; i++) 
		{
			if (this.param [i].cardId == cardId) 
			{
				return this.param [i];
			}
		}

		throw new UnityException("Can't find card entity from id : " + cardId);
	}
}
