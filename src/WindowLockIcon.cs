/*
 * Lock toggle inside the skill window. A click sends a lock or unlock request for the shown card,
 * depending on the toggle's value. OnEnable and changeLockIcon set the toggle to the card's
 * isLocked.
 */
using UnityEngine;
using System.Collections;

public class WindowLockIcon : MonoBehaviour
{
    private UIButton m_LockButton;
    private UIToggle m_MyToggle;
    private SkillDetailWindow m_MyWindow;

    void Awake()
    {
        // The window must be this object's direct parent.
        m_MyWindow = transform.parent.GetComponent<SkillDetailWindow>();
        m_LockButton = gameObject.GetComponent<UIButton>();
        m_MyToggle = gameObject.GetComponent<UIToggle>();

        EventDelegate.Set(m_LockButton.onClick, changeLock);
    }

    void OnEnable()
    {
        // cardData stays null until the window's first setLabel.
        if (m_MyWindow.cardData != null)
        {
            m_MyToggle.value = m_MyWindow.cardData.isLocked;
        }
    }

    private void changeLock()
    {
        if (m_MyToggle.value)
        {
            StartCoroutine(requestCardLock());
        }
        else
        {
            StartCoroutine(requestCardUnLock());
        }
    }

    public void changeLockIcon(bool flag)
    {
        // instantTween makes the toggle jump to the state without its tween; a successful request
        // sets it back to false.
        m_MyToggle.instantTween = true;
        m_MyToggle.value = flag;
        m_MyWindow.m_Thumb.activateLockIcon(false);
    }

    private IEnumerator requestCardLock()
    {
        CardLockAPI.Request req = new CardLockAPI.Request();
        // The request carries only the shown card's uniqueId.
        req.cards = new string[1];
        req.cards[0] = m_MyWindow.cardData.uniqueId;

        yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestCardLock(req, null));

        // When WebAPI sets pushDialogDispose, the tween flag and thumbnail are left as they were.
        if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
        {
            yield break;
        }

        m_MyToggle.instantTween = false;
        m_MyWindow.m_Thumb.activateLockIcon(false);
    }

    private IEnumerator requestCardUnLock()
    {
        CardUnlockAPI.Request req = new CardUnlockAPI.Request();
        req.cards = new string[1];
        req.cards[0] = m_MyWindow.cardData.uniqueId;

        yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestCardUnlock(req, null));

        if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
        {
            yield break;
        }

        m_MyToggle.instantTween = false;
        m_MyWindow.m_Thumb.activateLockIcon(false);
    }
}
