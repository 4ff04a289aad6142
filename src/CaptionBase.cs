/*
 * Base for the captions that share one CaptionManager object. A subclass overrides setupCaption to
 * choose its caption child, a background and, if it wants one, a back button through the protected
 * helpers. show runs that setup, then activates whatever was chosen and wires the back and sort
 * buttons to the given screen. hide hands off to the manager, which switches off every child of
 * the shared object.
 */
using UnityEngine;

public class CaptionBase : MonoBehaviour
{

    protected CaptionManager m_CaptionRoot;
    protected UIButton m_BackButton;
    protected SortButtonObject m_SortButton;
    protected GameObject m_Caption;
    protected GameObject m_CaptionCollisionArea;
    protected GameObject m_CaptionBg;

    protected ScreenBase m_Screen;

    public UIButton backButton
    {
        get
        {
            return m_BackButton;
        }
    }

    public ScreenBase screen
    {
        get
        {
            return m_Screen;
        }
    }

    protected virtual void Awake()
    {
        m_CaptionRoot = GetComponent<CaptionManager>();
        // Stays disabled until show turns it on.
        this.enabled = false;
    }

    protected virtual void setupCaption() { }

    protected void setCaptionBgShort()
    {
        m_CaptionCollisionArea = m_CaptionRoot.captionCollisionArea;
        m_CaptionBg = m_CaptionRoot.captionBgShort;
    }

    protected void setCaptionBgLong()
    {
        m_CaptionCollisionArea = m_CaptionRoot.captionCollisionArea;
        m_CaptionBg = m_CaptionRoot.captionBgLong;
    }

    //Back button is duplicated to each CaptionBase types.
    protected virtual void setBackButton(string captionName)
    {
        // captionName must be a direct child; a missing name leaves captionTransform null and the
        // next call throws.
        Transform captionTransform = transform.FindChild(captionName);

        Transform backButtonTransform = captionTransform.FindChild("Back");

        if (backButtonTransform == null)
        {
            // The first call clones the manager's Back template under the caption; later calls
            // reuse that clone, found by the name set next.
            GameObject backButtonObject = (GameObject)Instantiate(m_CaptionRoot.backButton.gameObject);
            backButtonObject.name = "Back";
            backButtonObject.transform.parent = captionTransform;
            backButtonObject.transform.localScale = Vector3.one;
            // Subtracting the caption's offset keeps the clone where the template sits for an
            // unscaled, unrotated caption, e.g. template at (300,0) and caption at (100,0) gives
            // (200,0).
            backButtonObject.transform.localPosition = m_CaptionRoot.backButton.transform.localPosition - captionTransform.localPosition;
            m_BackButton = backButtonObject.GetComponent<UIButton>();
            m_BackButton.gameObject.SetActive(true);
        }
        else
        {
            m_BackButton = backButtonTransform.GetComponent<UIButton>();
            m_BackButton.gameObject.SetActive(true);
        }

    }

    protected void setCaptionImage(string captionName)
    {
        m_Caption = transform.FindChild(captionName).gameObject;
    }

    public virtual void show(ScreenBase i_Screen, System.Action action = null)
    {
        // setupCaption runs first because it fills the fields checked below; fields it leaves null
        // are skipped.
        setupCaption();
        m_Screen = i_Screen;
        this.enabled = true;
        if(m_Caption)
        {
            m_Caption.SetActive(true);
        }

        if(m_CaptionBg)
        {
             m_CaptionBg.SetActive(true);
        }

        if(m_CaptionCollisionArea)
        {
            m_CaptionCollisionArea.SetActive(true);
        }

        if(m_BackButton)
        {
            //Add method of "generic back behaviors" to the back button when it's displayed.
            //generic method which should be put to every screen.
            if(action == null)
            {
                // Set replaces any handler from an earlier show, and Add must come after it or the
                // cancel sound would be cleared.
                EventDelegate.Set(m_BackButton.onClick, m_Screen.moveToBack);
            }
            else
            {
                EventDelegate.Set(m_BackButton.onClick, () => action());
            }
			EventDelegate.Add(m_BackButton.onClick, CommonSEPlayer.findComponent().playCancel);
        }

        if(m_SortButton)
        {
            m_SortButton.gameObject.SetActive(true);
            m_SortButton.changeLabel();
            EventDelegate.Set(m_SortButton.button.onClick, m_Screen.pushTopRightButton);
        }
    }

    public virtual void hide()
    {
        m_CaptionRoot.allDeactive();
    }
}
