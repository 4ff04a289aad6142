/*
 * Registers this LWF object in a GameObjectCache on Start, keyed by m_CacheKey or by the
 * GameObject name when the key is null or empty. Once registered, it loads its LWF data and
 * deactivates itself. A null cache throws a UnityException. When the key is already taken, Start
 * returns early, so the object stays active and loadLWF is not called.
 */
using UnityEngine;
using calvonor;
using calvonor.lwfEx;
/// <summary>
/// LWFオブジェクトをCacheする。
/// </summary>
public class LWFCacheObject : LWFObjectEx
{
    //======================================================================
    //変数
    //======================================================================

    /// <summary>
    /// キャッシュオブジェクト
    /// </summary>
    public GameObjectCache m_Cache;

    /// <summary>
    /// キャッシュキー
    /// </summary>
    public string m_CacheKey;


    //======================================================================
    //イベント関数
    //======================================================================

    /// <summary>
    /// 開始時の処理
    /// </summary>
    private void Start()
    {
        if(m_Cache == null)
        {
            throw new UnityException("Cache object is null");
        }

        var key = string.IsNullOrEmpty(m_CacheKey) ? gameObject.name : m_CacheKey;
        if(m_Cache.findObject(key) != null)
        {
            return;
        }

        m_Cache.addCache(key, gameObject);
        loadLWF(null, null, null);
        gameObject.SetActive(false);
    }
}
