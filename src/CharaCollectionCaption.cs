/*
 * Caption for the character collection, which has two back buttons in the same spot: Back for the
 * normal view and DetailBack for the detail view. show activates Back and hides DetailBack through
 * the setBackButton override. showForCollectionDetail runs show, then swaps the two and wires
 * DetailBack to the given action or to screen.moveToBack.
 */
using UnityEngine;

public class CharaCollectionCaption : CaptionBase
{

    UIButton m_DetailBackButton;

    protected override void setupCaption()
    {
        setCaptionImage("CharaCharaCollection");
        setBackButton("CharaCharaCollection");
        setCaptionBgLong();
    }

    protected override void setBackButton(string captionName)
    {
        base.setBackButton(captionName);

        Transform captionTransform = transform.FindChild(captionName);
        Transform backButtonTransform = captionTransform.FindChild("DetailBack");

        // Keeps DetailBack hidden on an ordinary show; it exists only after a detail show has
        // created it.
        if(backButtonTransform)
        {
            backButtonTransform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirrors the base setBackButton under the name DetailBack, cloning the template to the same
    /// position on first use and reusing it afterwards.
    /// </summary>
    void setBackButtonForDetail(string captionName)
    {
        Transform captionTransform = transform.FindChild(captionName);

        Transform backButtonTransform = captionTransform.FindChild("DetailBack");

        if(backButtonTransform == null)
        {
            GameObject backButtonObject = (GameObject)Instantiate(m_CaptionRoot.backButton.gameObject);
            backButtonObject.name = "DetailBack";
            backButtonObject.transform.parent = captionTransform;
            backButtonObject.transform.localScale = Vector3.one;
            backButtonObject.transform.localPosition = m_CaptionRoot.backButton.transform.localPosition - captionTransform.localPosition;
            m_DetailBackButton = backButtonObject.GetComponent<UIButton>();
            m_DetailBackButton.gameObject.SetActive(true);
        }
        else
        {
            m_DetailBackButton = backButtonTransform.GetComponent<UIButton>();
            m_DetailBackButton.gameObject.SetActive(true);
        }

        Transform backButton = captionTransform.FindChild("Back");

        // show has already pointed m_BackButton at this caption's Back, so hiding it leaves
        // DetailBack as the only visible back button.
        if(backButton)
        {
            m_BackButton.gameObject.SetActive(false);
        }

    }

    public void showForCollectionDetail(ScreenBase i_Screen, System.Action action = null)
    {
        show(i_Screen, action);
        // Must follow show, whose setBackButton override would otherwise hide DetailBack again.
        setBackButtonForDetail("CharaCharaCollection");

        if(m_DetailBackButton)
        {
            //Add method of "generic back behaviors" to the back button when it's displayed.
            //generic method which should be put to every screen.
            if(action == null)
            {
                EventDelegate.Set(m_DetailBackButton.onClick, m_Screen.moveToBack);
            }
            else
            {
                EventDelegate.Set(m_DetailBackButton.onClick, () => action());
            }
			EventDelegate.Add(m_DetailBackButton.onClick, CommonSEPlayer.findComponent().playCancel);
        }
    }

}
