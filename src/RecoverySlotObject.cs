using UnityEngine;

/// <summary>
/// 回復スロット1つ
/// Tapping an empty slot selects it and opens the card list; the chosen card rests here.
/// </summary>
public class RecoverySlotObject : MonoBehaviour
{
    private FarmRecoveryTopScreen m_Screen;
    private int m_SlotId;

    private UILabel m_CharaName;
    private UIButton m_Button;

    public void initialize( FarmRecoveryTopScreen i_Screen, int i_SlotId )
    {
        m_Screen = i_Screen;
        m_SlotId = i_SlotId;

        m_CharaName = transform.FindChild("CharaName").GetComponent<UILabel>();
        m_Button = GetComponent<UIButton>();

        EventDelegate.Set( m_Button.onClick, () =>
        {
            m_Screen.setRecoverySlotData( this );
            m_Screen.charaListScreen.showScreen();
            CommonSEPlayer.findComponent().playTap();
        } );

        updateView();
    }

    /// <summary>
    /// カードをスロットで休ませる。水と肥料を消費する。
    /// </summary>
    public void pushCharacter( CardData i_CardData )
    {
        // The screen has already checked that the water and manure suffice.
        int waterCost = m_Screen.calcurateWaterCost( i_CardData );
        int manureCost = m_Screen.calcurateManureCost( waterCost );

        UserData userData = ServerData.instance.userData;
        userData.water -= waterCost;
        userData.manure -= manureCost;

        ServerData.instance.userHealthData.findAndAdd( m_SlotId ).rest( i_CardData );

        updateView();
    }

    private void updateView()
    {
        RecoveryData data = ServerData.instance.userHealthData.find( m_SlotId );
        if ( data == null || data.isEmpty )
        {
            m_CharaName.text = string.Empty;
            return;
        }
        m_CharaName.text = data.cardData.param.cardName;
    }
}
