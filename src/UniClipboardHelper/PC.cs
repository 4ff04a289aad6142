/*
 * Reads and writes the system clipboard through GUIUtility.systemCopyBuffer using reflection. The
 * property is looked up on first use and cached in a static field.
 */
using System.Reflection;
using UnityEngine;

namespace UniClipboardHelper
{
    public class PC
    {
        static PropertyInfo m_systemCopyBufferProperty = null;

        static PropertyInfo GetSystemCopyBufferProperty()
        {
            if (m_systemCopyBufferProperty == null)
            {
                System.Type type = typeof(GUIUtility);
                // Only a non-public static property is matched. If none matches, the lookup
                // returns null and the exception below is thrown on every access.
                m_systemCopyBufferProperty = type.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);

                if (m_systemCopyBufferProperty == null)
                {
                    throw new System.Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
                }
            }

            return m_systemCopyBufferProperty;
        }

        public static string clipBoard
        {
            get
            {
                PropertyInfo property = GetSystemCopyBufferProperty();

                // A null target is passed because the property is static.
                return (string)property.GetValue(null, null);
            }
            set
            {
                PropertyInfo property = GetSystemCopyBufferProperty();

                property.SetValue(null, value, null);
            }
        }
    }
}
