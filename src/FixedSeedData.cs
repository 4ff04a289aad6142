using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 固定データ：種
/// </summary>
public class FixedSeedData : ScriptableObject
{
	/// <summary>
	/// 種固定パラメータリスト
	/// </summary>
	public List<Param> param = new List<Param>();

	/// <summary>
	/// 種ID指定で、種固定パラメータを取得する
	/// </summary>
	/// <returns>種固定パラメータ</returns>
	/// <param name="seedId">種ID</param>
	public Param findFromSeedId(int seedId)
	{
		for (int i = 0; i < param.Count; i++) {
			if (param [i].seedId == seedId) {
				return param [i];
			}
		}
		throw new UnityException("invalid seedId : " + seedId);
	}
	
	/// <summary>
	/// 指定された種IDが存在しているかの判定を行う
	/// </summary>
	/// <returns>エラーコード、定義されていない値を指定された場合、エラーコードを返す</returns>
	/// <param name="seedId">種ID</param>
	public string exist(int seedId)
	{
		// Returns null when the seed is defined and an error string when it is not, so callers
		// test the result for null. The lookup failure is logged before returning.
		try {
			findFromSeedId(seedId);
		} catch (UnityException e) {
			Debug.LogError(e);
			// ゲームデータ側での定義が追いついてない場合があるため、バグコードではなく、生の値を表示する
			return "ERROR CODE: " + seedId;
		}
		return null;
	}
	
	/// <summary>
	/// 指定した種IDから、定義されているカードIDのうちランダムな1つを返却する。
	/// </summary>
	/// <returns>カードID</returns>
	/// <param name="seedId">種ID</param>
	public int getRandomCardIdFromSeedId(int seedId)
	{
		// Throws when either the seed id or its table name is undefined.
		Param info = findFromSeedId(seedId);
		return info.seedTableEntity.getRandomCardId();
	}
	
	/// <summary>
	/// ランダムなシードIDを返す
	/// </summary>
	public int getRandomSeedId()
	{
		// Random.Range with int bounds excludes the upper bound, so every row is reachable. An
		// empty list fails on param[0].
		int randomResult = UnityEngine.Random.Range(0, param.Count);
		return param[randomResult].seedId;
	}
	
	/// <summary>
	/// 種パラメータ
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// カテゴリID
		/// </summary>
		public int categoryId;

		/// <summary>
		/// 種ID
		/// </summary>
		public int seedId;
		
		/// <summary>
		/// 種画像ID
		/// </summary>
		public int imageId;

		/// <summary>
		/// 種名
		/// </summary>
		public string seedName;

		/// <summary>
		/// テーブル名
		/// </summary>
		public string tableName;

		/// <summary>
		/// 生成タイプ
		/// </summary>
		public int growType;

		/// <summary>
		/// 消費水
		/// </summary>
		public int costWater;

		/// <summary>
		/// 消費肥料
		/// </summary>
		public int costManure;

		/// <summary>
		/// 説明文
		/// </summary>
		public string description;

		/// <summary>
		/// テーブル名から、紐づくシード定義テーブルを取得する
		/// </summary>
		public FixedSeedTableData.Sheet seedTableEntity {
			// The table is looked up again on every read and is not cached. An unknown tableName
			// throws.
			get {
				FixedSeedTableData data = calvonor.SingletonMono<FixedData>.instance.seedTableData;
				return data.findFromTableName(tableName);
			}
		}
	}
}
