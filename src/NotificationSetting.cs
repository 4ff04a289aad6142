/*
 * Push notification On/Off toggle pair in group 14. setup selects whichever toggle matches
 * FelloPushController's current state and then listens only to the On toggle. Because the pair is
 * grouped, choosing Off turns On off, which also fires changeNotification.
 */
using UnityEngine;

using calvonor;

public class NotificationSetting : MonoBehaviour {

	private readonly int NOTIFICATION_TOGLE_GROUP = 14;

	private UIButton m_OnButton;
	private UIButton m_OffButton;
	
	private UIToggle m_OnToggle;
	private UIToggle m_OffToggle;

	private void Awake () {
		m_OnButton	 = transform.FindChild("PushON").GetComponent<UIButton>();
		m_OffButton	 = transform.FindChild("PushOFF").GetComponent<UIButton>();
		m_OnToggle	 = m_OnButton.GetComponent<UIToggle>();
		m_OffToggle	 = m_OffButton.GetComponent<UIToggle>();
	}
	
	public void setup() {
		m_OnToggle.group  = NOTIFICATION_TOGLE_GROUP;
		m_OffToggle.group = NOTIFICATION_TOGLE_GROUP;
		bool isNotificationEnable = FelloPushController.instance.isNotificationsEnabled( );
		if ( isNotificationEnable ) {
			m_OnToggle.startsActive = true;
			m_OnToggle.value = true;
		} else {
			m_OffToggle.startsActive = true;
			m_OffToggle.value = true;
		}
		// Registered after the initial value is set, so the value set during setup does not reach
		// this handler.
		EventDelegate.Set( m_OnToggle.onChange, changeNotification );			
	}

	public void changeNotification(){
		// The On toggle's value goes both to the push controller and to the saved settings.
		FelloPushController.instance.setNotificationsEnabled( m_OnToggle.value );
		SaveManager.instance.notificationSettingsData.isNotificationsEnabled = m_OnToggle.value;
		Debug.Log( "Change Notification Enable " + m_OnToggle.value );
	}
}
