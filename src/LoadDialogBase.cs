/*
 * Base for the loading dialogs. initialize binds the icon sprite and two labels from named
 * children and takes the text table from FixedData, throwing a UnityException if FixedData has no
 * instance. loadText reads that table, so initialize must run before it. show and hide flip this
 * component's enabled flag and the active state of every direct child together, while the
 * GameObject holding the component keeps its own active state. setLabel and showErrorDialog have
 * empty bodies here.
 */
using UnityEngine;
using calvonor;
public class LoadDialogBase : MonoBehaviour {
    //======================================================================
    //変数
    //======================================================================

    /// <summary>
    /// ロードのタイトル文字
    /// </summary>
    public UILabel m_LoadTitleLabel;

    /// <summary>
    /// ロードの警告
    /// </summary>
    public UILabel m_LoadAttentionLabel;

    /// <summary>
    /// ロードのタイトル文字
    /// </summary>
    protected string m_LoadTitleText;

    /// <summary>
    /// ロードの警告
    /// </summary>
    protected string m_LoadAttentionText;

    /// <summary>
    /// ロードのアイコン
    /// </summary>
    protected UISprite m_LoadIcon;

    /// <summary>
    /// アイコン回転量
    /// </summary>
    protected float m_LoadIconAngle;

    /// <summary>
    /// ロードアイコンのTransform
    /// </summary>
    protected Transform m_LoadIconTransform;

    /// <summary>
    /// テキストデータ
    /// </summary>
    protected FixedTextData textData;
    
    /// <summary>
    /// 初期化処理
    /// </summary>
    public virtual void initialize()
    {
        
        // FindChild returns null when the named child is absent, and GetComponent on that null
        // throws, so ConnectingIcon, Body1 and Body2 must exist under this transform.
        m_LoadIcon = transform.FindChild("ConnectingIcon").GetComponent<UISprite>();
        m_LoadIconTransform = m_LoadIcon.gameObject.transform;

        // These assignments overwrite whatever labels were set on the public fields.
        m_LoadTitleLabel = transform.FindChild("Body1").GetComponent<UILabel>();
        m_LoadAttentionLabel = transform.FindChild("Body2").GetComponent<UILabel>();

        if (FixedData.instance == null) throw new UnityException("FixedData.instance is Null");

        textData = FixedData.instance.textData;
    }

    /// <summary>
    /// ラベルの位置と、内容を設定する
    /// </summary>
    protected virtual void setLabel()
    {
        
    }

    /// <summary>
    /// 表示する
    /// </summary>
    public virtual void show()
    {
        enabled = true;
        childActive(true);
    }

    /// <summary>
    /// 非表示にする
    /// </summary>
    public virtual void hide()
    {
        enabled = false;
        childActive(false);
    }

    /// <summary>
    /// エラーダイアログを表示する
    /// </summary>
    public virtual void showErrorDialog()
    {
        
    }

    /// <summary>
    /// 文章を読み込む
    /// </summary>
    /// <param name="defineName"></param>
    protected void loadText(string defineName)
    {
        // Define names are built by suffixing: defineName "LOAD_" gives "LOAD_TITLE" and
        // "LOAD_ATTENTION", and the message of each found entry is kept.
        string titleDefine = defineName + "TITLE";
        string attentionDefine = defineName + "ATTENTION";

        m_LoadTitleText = textData.findFromDefineName(titleDefine).message;
        m_LoadAttentionText = textData.findFromDefineName(attentionDefine).message;
    }

    public void childActive(bool flag)
    {
        // Only first-level children are toggled; deeper descendants follow their parent's active
        // state.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(flag);
        }
    }

}
