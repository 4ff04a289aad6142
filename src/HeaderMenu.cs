/*
 * Looks up the CaptionManager and HeaderUserStatusSetter under the HeaderMenu child in Awake and
 * exposes them read-only, so callers reach both through this one component.
 */
using UnityEngine;

public class HeaderMenu : MonoBehaviour {
   private CaptionManager m_Caption;
   private HeaderUserStatusSetter m_PlayerProfile;
   
   public CaptionManager caption{
      get{
         return m_Caption;
      }
   }
   
   public HeaderUserStatusSetter playerProfile{
      get{
         return m_PlayerProfile;
      }
   }
   
   private void Awake()
   {
      m_Caption = transform.FindChild("HeaderMenu/Caption").gameObject.GetComponent<CaptionManager>();
      m_PlayerProfile = transform.FindChild("HeaderMenu/PlayerProfile").gameObject.GetComponent<HeaderUserStatusSetter>();
   }
}
