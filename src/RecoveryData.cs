/*
 * Tracks one recovery slot: which card rests there and when its recovery ends, measured against
 * the managed current time.
 */
using UnityEngine;
using System;
using calvonor;

public class RecoveryData
{
	/// 回復に利用する値
	public static readonly double RECOVERY_BIAS = 4f;
	public static readonly double RECOVERY_SEC = 108f;

    /// スロットの番号
    public int slotId;

    /// カードのID
	public string cardUid;

    /// 回復完了時間
    public DateTime endTime;
	
	/// 空かどうか
	public bool isEmpty;

    /// コンストラクタ
    public RecoveryData()
    {
        this.slotId = -1;
		this.cardUid = string.Empty;
        this.endTime = new System.DateTime();
		this.isEmpty = true;
    }

    /// カード配置
    public void rest(CardData i_CardData)
    {
        this.cardUid = i_CardData.uniqueId;
        System.DateTime now = TimeManager.instance.now;
		// Recovery lasts RECOVERY_SEC seconds per card level, e.g. level 3 gives 324 seconds after
		// now.
		long nextEndTime = (long)(RECOVERY_SEC * i_CardData.lv);
		this.endTime = new System.DateTime(now.Ticks + System.TimeSpan.TicksPerSecond * nextEndTime);
		this.isEmpty = false;
    }
    
    /// 回復に必要な時間を減らす
    public void useRecoveryItem( int second ){
        // Subtracts the given seconds, clamped at tick zero so that a large reduction cannot make
        // the time negative.
        this.endTime = new System.DateTime( Math.Max( 0L, this.endTime.Ticks - System.TimeSpan.TicksPerSecond * second ) );
    }

    /// 回復に必要な時間をゼロにする
    public void useRecoveryItme()
    {
        // Tick 1 lies far in the past, so recovery counts as finished.
        this.endTime = new System.DateTime((long)1);
    }
    
    /// クリア
    public void reset()
    {
		Debug.LogWarning( "TODO: remove or remake method" );
    }

	/// 紐づけたカードのパラメータを取得
	public CardData cardData
	{
		get
		{
			return ServerData.instance.userCardData.find( this.cardUid );
		}
	}
}
