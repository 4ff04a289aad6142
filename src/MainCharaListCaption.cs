/*
 * Shows the CommonMainCharaList caption with a back button, the shared sort button and the short
 * background.
 */
using UnityEngine;

public class MainCharaListCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("CommonMainCharaList");
        setBackButton("CommonMainCharaList");
        m_SortButton = m_CaptionRoot.sortButtonObj;
        m_SortButton.changeLabel();
        setCaptionBgShort();
    }
}
