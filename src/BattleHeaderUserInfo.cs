/*
 * Shows one player's mana as a row of icon objects in the battle header and animates changes to
 * it. setBattleDeck writes the deck name, resets mana to the initial value and redraws the icons.
 * playManaGauge is a coroutine that builds one cloned effect per mana gained or spent. Each effect
 * is placed at its icon's position in the battle controller's local space. The coroutine stores
 * the new mana, plays the effects, waits until the last one stops, then destroys them all. Awake
 * finds the controller and both effect templates by scene object name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleHeaderUserInfo : MonoBehaviour
{
    protected BattleFieldController m_Controller;

    protected UILabel m_PlayerName;

    protected BattleEffectMana m_Recovery;
    protected BattleEffectMana m_Use;

    /// <summary>
    /// Number of leading icons that setManaIcon lights; the effect builders also use it as the
    /// index boundary between lit and unlit icons.
    /// </summary>
    protected int m_Mana;
    protected GameObject[] m_ManaObj;

    private AudioPlayer m_AudioPlayer;

    public UILabel playerName { get { return m_PlayerName; } }

    //そのプレイヤーの現在のマナ
    public int mana { get { return m_Mana; } set { m_Mana = value; } }

    /// <summary>
    /// Hands out the icon object itself, so the index must be within the icon array.
    /// </summary>
    public GameObject this[int index] { get { return m_ManaObj[index]; } }

    protected virtual void Awake()
    {
        m_PlayerName = transform.FindChild("PlayerName").GetComponent<UILabel>();
        m_Controller = GameObject.Find("60_Battle").GetComponent<BattleFieldController>();
        m_Recovery = GameObject.Find("ManaRecovery").GetComponent<BattleEffectMana>();
        m_Use = GameObject.Find("ManaUse").GetComponent<BattleEffectMana>();

        m_AudioPlayer = AudioPlayer.findComponent();
    }

    /// <summary>
    /// プレイヤー名をセットする
    /// </summary>
    /// <param name="deck"></param>
    public void setBattleDeck(BattleFixedDeck deck)
    {
        playerName.text = deck.deckName;
        m_Mana = BattleDefine.MANA_INITIAL;
        setManaIcon();
    }

    /// <summary>
    /// 現在設定されているマナをアイコンに反映させる
    /// </summary>
    public void setManaIcon()
    {
        // Example: with m_Mana 3, icons 0 to 2 are active and every later icon up to MANA_MAX is
        // hidden; a mana above MANA_MAX simply shows them all.
        for (int i = 0; i < BattleDefine.MANA_MAX; i++)
        {
            m_ManaObj[i].SetActive(i < m_Mana ? true : false);
        }
    }

    /// <summary>
    /// そのマナのローカライズ座標を返してくれます
    /// </summary>
    /// <param name="index">マナのインデックス</param>
    /// <returns></returns>
    public Vector3 getManaIconPos(int index)
    {
        // Converts the icon's world position into the controller's local space, which is what the
        // effects' repositionMoveToLwf is given below.
        return m_Controller.transform.InverseTransformPoint(m_ManaObj[index].transform.position);
    }

    /// <summary>
    /// マナをゲージアニメーションさせる
    /// </summary>
    /// <param name="newMana"></param>
    /// <returns></returns>
    public IEnumerator playManaGauge(int newMana)
    {
        // Returning here keeps effectList from ever being empty below, where effectList[Count - 1]
        // would otherwise fail.
        if (mana == newMana)
        {
            yield break;
        }

        List<BattleEffectMana> effectList = new List<BattleEffectMana>();

        // Only spending plays a sound effect; gains are silent apart from their visual effect.
        if (mana > newMana)
        {
            //減る
            effectList = setUseEffect(mana - newMana);
            m_AudioPlayer.playSE("se_battle_manause", false);
        }
        else
        {
            //増える
            effectList = setRecoveryEffect(newMana - mana);
        }

        // Assigned only after the builders ran, because they index icons from the old mana value.
        mana = newMana;

        for (int i = 0; i < effectList.Count; i++)
        {
            effectList[i].play();
        }

        // Completion is judged by the last effect in the list only; the coroutine yields once per
        // frame until it stops.
        while (true)
        {
            if (!effectList[effectList.Count - 1].isPlaying)
            {
                break;
            }
            yield return 0;
        }

        // The clones are created on every call, so they are destroyed here once the animation is
        // over.
        for (int i = 0; i < effectList.Count; i++)
        {
            Destroy(effectList[i].gameObject);
        }
    }

    /// <summary>
    /// 回復時のエフェクトをセットアップする
    /// </summary>
    private List<BattleEffectMana> setRecoveryEffect(int value)
    {
        List<BattleEffectMana> effectList = new List<BattleEffectMana>();

        // Targets the icons about to be lit, counting up from the current mana: mana 2 and value 3
        // give icons 2, 3 and 4.
        for (int i = 0; i < value; i++)
        {
            //対象となるマナのローカル座標を取得
            Vector3 pos = getManaIconPos(mana + i);
            BattleEffectMana effect = m_Recovery.cloneAndLoad();
            effect.setManaObject(m_ManaObj[mana + i]);
            effect.repositionMoveToLwf(pos.x, pos.y);

            effectList.Add(effect);
        }

        return effectList;
    }

    /// <summary>
    /// 消費時のエフェクトをセットアップする
    /// </summary>
    private List<BattleEffectMana> setUseEffect(int value)
    {
        List<BattleEffectMana> effectList = new List<BattleEffectMana>();

        // Targets the lit icons from the top down: mana 5 and value 2 give icons 4 and then 3.
        for (int i = 0; i < value; i++)
        {
            //対象となるマナのローカル座標を取得
            Vector3 pos = getManaIconPos(mana - i - 1);
            BattleEffectMana effect = m_Use.cloneAndLoad();
            effect.setManaObject(m_ManaObj[mana - i - 1]);
            effect.repositionMoveToLwf(pos.x, pos.y);

            effectList.Add(effect);
        }

        return effectList;
    }
}
