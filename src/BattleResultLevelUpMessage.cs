/*
 * Plays a character level-up effect at this object's parent position, measured in the local space
 * of the battle result root. Start finds the effect from the last character of this object's name,
 * so playLevelUp and stopLevelUp need Start to have run first.
 */
using UnityEngine;

public class BattleResultLevelUpMessage : MonoBehaviour
{

    // effects
    public EffectBase m_CharaLvUpEffect;

    // parent object position
    public BattleResultController m_RootObj;

    void Start()
    {
        // lvUpEffect
        m_CharaLvUpEffect = GameObject.Find("CharaLvUpEffect/PlayerChara" + this.gameObject.name.Substring(this.gameObject.name.Length - 1)).GetComponent<EffectBase>();
        // rootObject
        m_RootObj = FindObjectOfType<BattleResultController>();
    }

    public void playLevelUp()
    {
        Vector3 viewPos = getIconPositon();
        m_CharaLvUpEffect.playEffect(viewPos.x, viewPos.y, "start");
    }

    public void stopLevelUp()
    {
        m_CharaLvUpEffect.stopEffect();
    }

    public Vector3 getIconPositon()
    {
        // InverseTransformPoint turns the parent's world position into the root's local space;
        // playLevelUp then uses only its x and y.
        Vector3 view = m_RootObj.transform.InverseTransformPoint(transform.parent.position);
        return view;
    }
}
