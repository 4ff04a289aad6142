/*
 * Maps a random rate value to a hybrid row by treating each row's probability as one consecutive
 * slice of the range.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ハイブリッドレートデータ
/// </summary>
public class FixedHybridRateData : ScriptableObject {

	////////////////////////////////////////
	//	ファイルフォーマット
	//	属性名
	[System.Serializable]
	public class	Param
	{
		public int                   hybridId              = 0; //ハイブリッドの識別ID
        public float                 hybridRate            = 0; // ハイブリッドの倍率
        public float                 probability           = 0; //ハイブリッド発動の確率
        public int                   effectFrame           = 0; //ハイブリッド発動演出はFrame分のスリープを行う
    }
	public List<Param>		param		= new List<Param>();

	////////////////////////////////////////
	//	操作

    /// <summary>
    /// 該当するハイブリッドレートデータ取得
    /// </summary>
    /// <param name="i_Rate"></param>
    /// <returns></returns>
    public  Param   getRateData( float i_Rate )
    {
        foreach( Param param_ in param )
        {
            // Example: probabilities 0.1 and 0.3. An i_Rate of 0.25 fails the first row, becomes
            // 0.15 and matches the second. Exactly 0.1 matches the first, and anything above 0.4
            // ends in the exception.
            if( i_Rate <= param_.probability )
            {
                return param_;
            }

            i_Rate -= param_.probability;
        }

        throw new UnityException("Rate CapacityOver > rateValue : " + i_Rate);
    }
}
