using calvonor;

/// <summary>
/// アイテムクラスベース
/// </summary>
public abstract class ItemBase : UnityEngine.MonoBehaviour {

    //======================================================================
    //プロパティ
    //======================================================================

    /// <summary>
    /// アイテムの所持数
    /// </summary>
    public abstract int havingNum { get; }

    /// <summary>
    /// サーバーデータ
    /// </summary>
    protected ServerData serverData { get { return SingletonMono<ServerData>.instance; } }


    //======================================================================
    //変数:Protected
    //======================================================================

    /// <summary>
    /// アイテムのカテゴリ
    /// </summary>
    protected int m_Category;



    //======================================================================
    //メソッド:Protected
    //======================================================================

    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual void Awake() {
        // Every item shares this category. Subclasses that override Awake must call base.Awake, or
        // m_Category stays 0.
        m_Category = 3;
    }



    //======================================================================
    //メソッド:Public
    //======================================================================

    /// <summary>
    /// アイテムを使用する
    /// </summary>
    /// <param name="i_Num"></param>
    /// <returns></returns>
    public virtual bool useItem(int i_Num) { return false; }

    /// <summary>
    /// アイテムを追加する
    /// </summary>
    /// <param name="i_Num"></param>
    public abstract void addItem(int i_Num,bool i_IsBuy=false);

    /// <summary>
    /// カップ到達チェック
    /// </summary>
    public virtual bool capCheck { get { return false; } }


}
