// Stand-in for the NGUI interface library: UIButtonColor and UIButton (state, sprites per state, onClick, the collider and enabled switches).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    // The object whose sprite shows the state; this button's own object when none is set.
    // A property, so that the engine fills no blank object in for it.
    public GameObject tweenTarget { get; set; }
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public float duration = 0.2f;

    protected Color mDefaultColor = Color.white;
    protected State mState = State.Normal;
    protected bool mInitDone;

    public State state { get { return mState; } set { SetState(value, false); } }

    public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        mState = state;
    }
}

public class UIButton : UIButtonColor
{
    static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    string mNormalSprite;

    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    // Enabled while the component is on and its collider (if it has one) is on. Switching it off
    // switches the collider off, or the component where there is no collider.
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider[] cols = GetComponents<Collider>();
            if (cols.Length == 0) return true;
            foreach (Collider c in cols) if (c.enabled) return true;
            return false;
        }
        set
        {
            if (isEnabled == value) return;
            Collider[] cols = GetComponents<Collider>();
            if (cols.Length > 0)
            {
                foreach (Collider c in cols) c.enabled = value;
                SetState(value ? State.Normal : State.Disabled, false);
            }
            else enabled = value;
        }
    }

    // Turns only the button's collider on or off: taps stop reaching it, its look stays.
    public void setColliderEnaibled(bool value)
    {
        collider.enabled = value;
    }

    // Enables or disables the button as NGUI does: collider and disabled colour together.
    public void setEnabled(bool value)
    {
        isEnabled = value;
    }

    protected override void OnInit()
    {
        base.OnInit();
        UISprite sprite = NGUITools.Existing<UISprite>(tweenTarget);
        if (sprite != null && mNormalSprite == null) mNormalSprite = sprite.spriteName;
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        switch (state)
        {
            case State.Normal: SetSprite(mNormalSprite); break;
            case State.Hover: SetSprite(hoverSprite); break;
            case State.Pressed: SetSprite(pressedSprite); break;
            case State.Disabled: SetSprite(disabledSprite); break;
        }
    }

    protected void SetSprite(string sp)
    {
        if (string.IsNullOrEmpty(sp)) return;
        UISprite sprite = NGUITools.Existing<UISprite>(tweenTarget);
        if (sprite != null) sprite.spriteName = sp;
    }
}
