// Stand-in for the Unity engine: attributes, immediate-mode GUI, the on-screen keyboard and the Android Java bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed partial class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed partial class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }


    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract partial class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }

    // ---- immediate-mode GUI (drawn nowhere) ----
    public partial class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public partial class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public static partial class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        /// <summary>
        /// No click ever arrives in this stub, so the result is always false, where Unity returns
        /// true in the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        /// <summary>
        /// The text comes back unchanged because this stub takes no typing, where Unity returns the
        /// text after the user's edits.
        /// </summary>
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
    }

    public partial class GUIUtility
    {
        // Non-public, as in the engine: the clipboard helper reaches it by reflection.
        static string systemCopyBuffer { get; set; } = "";
    }

    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

    // The on-screen keyboard. A player types into the open one through Enter (the Player's `type`).
    public partial class TouchScreenKeyboard
    {
        static TouchScreenKeyboard s_Open;

        public string text { get; set; }
        public bool done { get; private set; }
        public bool wasCanceled { get; private set; }
        public bool active { get; set; }
        public TouchScreenKeyboardType type { get; private set; }

        public static bool visible { get { return s_Open != null && s_Open.active && !s_Open.done && !s_Open.wasCanceled; } }

        public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            s_Open = new TouchScreenKeyboard { text = text ?? "", type = keyboardType, active = true };
            return s_Open;
        }

        // The keyboard on screen now, or null.
        public static TouchScreenKeyboard Current { get { return visible ? s_Open : null; } }

        // Types the text and presses done.
        public void Enter(string value) { text = value ?? ""; done = true; active = false; }

        public void Cancel() { wasCanceled = true; active = false; }
    }

    // ---- the Android Java bridge: there is no Java VM here; only the player's activity and its package
    // manager answer, as on a device where no other app is installed (a launch intent is null), and the
    // clipboard, which keeps the text last put on it ----
    public delegate void AndroidJavaRunnable();

    public partial class AndroidJavaObject : IDisposable
    {
        internal string m_Java;
        internal string m_Text;

        /// <summary>The text on the device's clipboard (the last one the game put there), or null.</summary>
        public static string primaryClip { get; private set; }

        public AndroidJavaObject(string className, params object[] args)
        {
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className + " (no Java VM)");
        }

        protected AndroidJavaObject() { }

        public void Call(string methodName, params object[] args)
        {
            if (m_Java == "activity" && methodName == "runOnUiThread") { ((AndroidJavaRunnable)args[0])(); return; }
            if (m_Java == "clipboard" && methodName == "setPrimaryClip") { primaryClip = ((AndroidJavaObject)args[0]).m_Text; return; }
            throw NoVm(methodName);
        }
        public T Call<T>(string methodName, params object[] args)
        {
            if (m_Java == "activity" && methodName == "getSystemService" && (string)args[0] == "clipboard") return (T)(object)new AndroidJavaObject { m_Java = "clipboard" };
            if (m_Java == "activity" && methodName == "getPackageManager") return (T)(object)new AndroidJavaObject { m_Java = "packageManager" };
            if (m_Java == "packageManager" && methodName == "getLaunchIntentForPackage") return default(T);
            throw NoVm(methodName);
        }
        public void CallStatic(string methodName, params object[] args) { throw NoVm(methodName); }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (m_Java == "android.content.ClipData" && methodName == "newPlainText") return (T)(object)new AndroidJavaObject { m_Java = "clip", m_Text = (string)args[1] };
            throw NoVm(methodName);
        }
        public T Get<T>(string fieldName) { throw NoVm(fieldName); }
        public T GetStatic<T>(string fieldName)
        {
            if (m_Java == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject { m_Java = "activity" };
            throw NoVm(fieldName);
        }
        /// <summary>
        /// Does nothing here, where Unity releases the Java reference held by the object.
        /// </summary>
        public void Dispose() { }

        static AndroidJavaException NoVm(string name) { return new AndroidJavaException("no Java VM: " + name); }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base()
        {
            if (className != "com.unity3d.player.UnityPlayer" && className != "android.content.ClipData")
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className + " (no Java VM)");
            m_Java = className;
        }
    }

    public partial class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}

namespace UnityEngine.UI
{
    // The uGUI button and text used by the push-message view.
    public partial class Button : Behaviour
    {
        public Button.ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public partial class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }
    }

    public partial class Text : Behaviour
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.black;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public partial class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }
}
