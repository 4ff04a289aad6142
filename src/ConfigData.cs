[System.Serializable]
public class ConfigData
{
	/// 連携コード
	public bool isEnableSerial;
	
	/// LOBI　有効
	public bool isEnableLobi;
	
	/// LOBI ランキング　有効
	public bool isEnableLobiRanking;
	
	/// バナー	有効
	public bool isEnableBanner;
	
	/// Tapjoy 有効
	public bool isEnableTapJoy;

    /// お友達を招待
    public bool isEnableInvite;

    /// カード配置数
    public int limitCardSlot;
    
    /// レベル上限
    public int maxUserLv;

    /// コンストラクタ
    public ConfigData()
    {
        // Starts at level 1 so a cap is in force before server config arrives.
        this.maxUserLv = 1;
    }
}
