/*
 * Shows the base card slot of the hybrid screen. Awake links it to the HybridData and
 * CharaHybridScreen on the "CharaCharaHybridSD.psd" object and adds a thumbnail loader to its
 * CharaIcon child. showIcon then follows HybridData.baseCard: an empty icon with hidden status, or
 * a character thumbnail with visible status.
 */
using UnityEngine;

public class BaseCharaItem : MonoBehaviour {
    public HybridData m_HybridData;
    public HybridBaseCharaStatus m_BaseCharaStatus;
    public ThumbImageLoader m_CharaIcon;
    public CharaHybridScreen m_CharaHybridScreen;
    
    void Awake()
    {
        // CharaController.Awake adds HybridData and CharaHybridScreen to this object, so these
        // lookups return them only after that Awake has run.
        m_HybridData = GameObject.Find("CharaCharaHybridSD.psd").GetComponent<HybridData>();
        m_CharaHybridScreen = GameObject.Find("CharaCharaHybridSD.psd").GetComponent<CharaHybridScreen>();
        m_BaseCharaStatus = gameObject.GetComponent<HybridBaseCharaStatus>();
        m_CharaIcon = transform.FindChild("CharaIcon").gameObject.AddComponent<ThumbImageLoader>();
        m_CharaIcon.loadThumbImage();
    }

    public void loadIcon()
    {
        showIcon();
    }

    public void setLabel()
    {
        m_BaseCharaStatus.setLabel(m_HybridData.baseCard);
    }

    public void showIcon()
    {
        // Returns untouched while the thumbnail object is missing, because every later step
        // dereferences thumbObj.
        if (m_CharaIcon.thumbObj == null) {
            return;
        }
        m_CharaIcon.loadThumbImage(m_HybridData.baseCard);
        if (m_HybridData.baseCard == null)
        {
            m_BaseCharaStatus.hideStatus();
            m_CharaIcon.showEmptyIcon(true);
            return;
        }
        m_BaseCharaStatus.showStatus();
        m_CharaIcon.showCommonCharaThumb(true);
        m_CharaIcon.thumbObj.lvInfo.isUsed = false;
    }
}
