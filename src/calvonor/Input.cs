/*
 * Tracks the "Fire1" button each frame to count taps, detect flicks and map the pointer into the
 * GUI coordinates set in GlobalConfig. InputManager is a singleton that adds an InputData to its
 * own GameObject and stores itself in a static field. Every InputData reads its tap and flick
 * thresholds from that field, so the manager must exist before the button is first pressed or
 * released. Start resets state and computes the screen scale and offset once, which needs
 * GlobalConfig.instance. Update then applies them to position2d every frame.
 */
using UnityEngine;

namespace calvonor {
    //---------------------------------------------------
    /// <summary>
    /// クライアント開発で統一してInput管理を行うためのクラス
    /// </summary>
    public class InputData : MonoBehaviour {

        // public: methods
        #region public methods
        protected virtual void Start ()
        {
            this.clear ();
            this.calcScreenRate ();
        }
        protected virtual void Update ()
        {
            // After each release the tap window is refilled to deadTapTime. A release inside the
            // window adds to tapCount, and once the window runs out the count drops to 0. With 0.3
            // s, releases 0.2 s apart give 2, while a 0.4 s gap restarts the count at 1.
            if (this.m_TapTime > 0)
            {
                this.m_TapTime -= Time.deltaTime;
            }
            else
            {
                this.m_TapCount = 0;
            }

            if (Input.GetButtonUp ("Fire1"))
            {
                // A release that ends a flick does not count as a tap, and the flick flag is
                // cleared for the next press.
                if (this.m_bFlick == false)
                {
                    ++this.m_TapCount;
                }
                this.m_bFlick = false;
                this.m_TapTime = s_InputManager.deadTapTime;
            }
            else if (Input.GetButtonDown ("Fire1"))
            {
                this.m_TouchStartPosition = this.position;
                this.m_PrevPosition = this.m_TouchStartPosition;
                this.m_DeltaPosition = Vector3.zero;
                this.m_FlickTime = 0;
            }
            else if (Input.GetButton ("Fire1"))
            {
                this.m_DeltaPosition = this.position - this.m_PrevPosition;
                this.m_PrevPosition = this.position;

                this.m_FlickTime += Time.deltaTime;

                // Once set, the flick flag stays true until release. Distances are compared
                // squared, so the default 50-pixel threshold is checked against 2500. Holding
                // longer than deadFlickTime also counts as a flick.
                if (this.m_bFlick == false)
                {
                    this.m_FlickDistanceSqr = Vector3.SqrMagnitude (this.m_TouchStartPosition - this.position);
                    if (this.m_FlickDistanceSqr > s_InputManager.deadFlickSqr
                        || this.m_FlickTime > s_InputManager.deadFlickTime)
                    {
                        this.m_bFlick = true;
                    }
                }
            }

            m_Position2d = new Vector2 ();
            Vector3 pos = position;
            // Converts the pointer from device pixels to GUI units: normalise, scale to the GUI
            // size, undo the aspect scale, then remove the letterbox offset.
            m_Position2d.x = (pos.x / Screen.width) * m_ScreenSize.x / m_ScreenScale.x - m_ScreenOffset.x;
            m_Position2d.y = (position.y / Screen.height) * m_ScreenSize.y / m_ScreenScale.y - m_ScreenOffset.y;
            // Unity's pointer y grows upward from the bottom, so y is flipped to measure down from
            // the top.
            m_Position2d.y = m_ScreenSize.y - m_Position2d.y;
        }

        #endregion public methods

        // public: properties
        #region public properties
        /// <summary>入力マネージャーへの参照</summary>
        public InputManager inputManager { get { return s_InputManager; } set { s_InputManager = value; } }
        /// <summary>フリックされているかどうか</summary>
        public bool isFlick { get { return this.m_bFlick; } }
        public Vector3 touchStartPosition { get { return this.m_TouchStartPosition; } }
        /// <summary>タップ回数</summary>
        public int tapCount { get { return this.m_TapCount; } }
        /// <summary>フリック距離</summary>
        public float flickDistanceSqr { get { return this.m_FlickDistanceSqr; } }

        public bool isDown { get { return Input.GetButtonDown ("Fire1"); } }
        public bool isUp { get { return Input.GetButtonUp ("Fire1"); } }
        public bool isOn { get { return Input.GetButton ("Fire1"); } }
        /// <summary>
        /// True only in frames where the button is not pressed, released or held.
        /// </summary>
        public bool isOff { get { return this.isDown == false && this.isUp == false && this.isOn == false; } }
        #endregion public properties

        #region virtual
        public virtual void clear()
        {
            this.m_bFlick = false;
            this.m_TapCount = 0;
            this.m_TapTime = 0;
            this.m_FlickTime = 0;
        }
        public virtual Vector3 position { get { 
                return Input.mousePosition; 
        } }
        public virtual Vector2 position2d { get { 
                return this.m_Position2d; 
        } }
        public virtual Vector3 deltaPosition { get { return this.m_DeltaPosition; } }
        public virtual Vector3 prevPosition { get { return this.m_PrevPosition; } }

        public virtual void calcScreenRate ()
        {
            GlobalConfig globalConfig = GlobalConfig.instance;
            m_ScreenSize = GlobalConfig.instance.guiScreen;
            float guiAspect = globalConfig.guiAspect;
            float deviceAspect = globalConfig.deviceAspect;

            m_ScreenScale = new Vector2 ();
            m_ScreenOffset = new Vector2 ();
            // When the device is proportionally taller than the GUI, x fills the width and y is
            // scaled with a vertical offset. For a 1080x1920 screen and the 640x960 GUI, scale.y
            // is 1.5/1.778 = 0.84375 and offset.y is (1137.8 - 960)/2 = 88.9, so the screen centre
            // maps to y 480.
            if (globalConfig.isDeviceScreenWide)
            {
                m_ScreenScale.x = 1.0f;
                m_ScreenScale.y = (m_ScreenSize.x * guiAspect / deviceAspect) / m_ScreenSize.x;
                m_ScreenOffset.x = 0.0f;
                m_ScreenOffset.y = (((float)Screen.height * m_ScreenSize.x / (float)Screen.width) - m_ScreenSize.y) * 0.5f;
            }
            else
            {
                // Otherwise y fills the height and x is scaled. A 1536x2048 screen spans 720 GUI
                // units across, which gives scale.x 0.889 and an offset.x of 40 on each side.
                m_ScreenScale.x = m_ScreenSize.x / ((Screen.width * m_ScreenSize.y / (float)Screen.height));
                m_ScreenScale.y = 1.0f;
                m_ScreenOffset.x = ((float)Screen.width * m_ScreenSize.y / Screen.height - m_ScreenSize.x) * 0.5f;
                m_ScreenOffset.y = 0.0f;
            }
        }
        #endregion virtual

        // protected: static members
        #region protected static members
        protected static InputManager s_InputManager;
        #endregion protected static members

        // protected: member variables
        #region protected member variables
        protected bool m_bFlick;
        protected Vector3 m_TouchStartPosition;
        protected int m_TapCount;
        protected float m_FlickDistanceSqr;
        protected float m_FlickTime;
        protected float m_TapTime;
        protected Vector2 m_Position2d;
        protected Vector3 m_DeltaPosition;
        protected Vector3 m_PrevPosition;
        protected Vector2 m_ScreenScale;
        protected Vector2 m_ScreenOffset;
        protected Vector2 m_ScreenSize;
        #endregion protected member variables
    }

    //---------------------------------------------------
    public class InputManager : SingletonMono<InputManager>
    {
        // メンバ変数
        #region memberVariable
        private InputData m_InputData;
        public float m_DeadTapTime = 0.3f;
        public float m_DeadFlick = 50.0f;
        public float m_DeadFlickTime = 0.5f;
        /// <summary>
        /// Only the deadFlick setter keeps this square in step with m_DeadFlick. It starts at 2500
        /// to match the default of 50.
        /// </summary>
        private float m_DeadFlickSqr = 50.0f * 50.0f;
        #endregion memberVariable

        // public method
        #region public method
        protected override void initializeSingleton()
        {
            // The added InputData runs its Start later, so the static manager reference is set
            // before any of its updates.
            this.m_InputData = this.gameObject.AddComponent<InputData>();
            this.m_InputData.inputManager = this;
        }
        #endregion public method

        // public property
        #region public property
        public InputData inputData { get { return this.m_InputData; } }

        public float deadTapTime { get { return m_DeadTapTime; } set { m_DeadTapTime = value; } }

        public float deadFlick
        {
            get { return m_DeadFlick; }
            set { m_DeadFlick = value; m_DeadFlickSqr = m_DeadFlick * m_DeadFlick; }
        }

        public float deadFlickTime { get { return m_DeadFlickTime; } set { m_DeadFlickTime = value; } }

        public float deadFlickSqr { get { return m_DeadFlickSqr; } }
        #endregion public property
    }
}
