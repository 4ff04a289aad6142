using UnityEngine;

namespace calvonor {
    /// <summary>
    /// Base of the components that exist once for the whole game. The instance is the one that
    /// Awakes first, from a scene or created on first use, and it outlives scene loads; a copy that
    /// a later scene brings along is destroyed.
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour {

        // メンバ変数
        #region memberVariable
        private static T s_Instance;
        private bool m_IsInitialized;
        #endregion memberVariable

        // public: properties
        #region public properties
        /// <summary>
        /// Finds the component already in the scene, else creates a GameObject carrying it.
        /// </summary>
        public static T instance {
            get {
                if (s_Instance == null) {
                    T found = (T)Object.FindObjectOfType(typeof(T));
                    if (found == null) {
                        // Awake runs inside AddComponent and registers the new component.
                        found = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    SingletonMono<T> singleton = found as SingletonMono<T>;
                    if (singleton != null) {
                        singleton.register();
                    } else {
                        s_Instance = found;
                    }
                }
                return s_Instance;
            }
        }
        #endregion public properties

        // protected: methods
        #region protected methods
        protected virtual void Awake() {
            if (s_Instance != null && s_Instance != this) {
                // A scene reloaded later brings its own copy; the first one stays.
                Destroy(gameObject);
                return;
            }
            register();
        }

        /// <summary>
        /// Called once, when the instance is made.
        /// </summary>
        protected virtual void initializeSingleton() {
        }
        #endregion protected methods

        // private: methods
        #region private methods
        private void register() {
            s_Instance = this as T;
            if (m_IsInitialized) {
                return;
            }
            m_IsInitialized = true;
            DontDestroyOnLoad(gameObject);
            initializeSingleton();
        }
        #endregion private methods
    }
}
