/*
 * Sends a tracking event: the eEvent value indexes FixedData.instance.partytrackData to get the
 * event ID, which goes to Partytrack.sendEvent and is logged.
 */
using UnityEngine;

public class PartytrackUtil  {

	/// <summary>
	/// Member order is the index into partytrackData, so inserting or reordering members changes
	/// which ID each event sends.
	/// </summary>
	public enum eEvent {
		TUTORIAL_GACHA,
		TUTORIAL_FARM,
		TUTORIAL_PARTY,
		TUTORIAL_BATTLE,
		TUTORIAL_HYBRID,
		GEM_FROM_MENU,
		ITEM_FROM_MENU,
		GEM_FROM_STAMINA,
		GEM_FROM_GACHA,
		GEM_FROM_GACHA_LACK,
		FREE_GEM,
		ITEM_FROM_PESTICIDE,
		ITEM_FROM_HOE,
		GEM_FROM_ITEM_LACK,
		PUSH_NEWS,
		PUSH_RANKING,
		PUSH_CHAT,
		PUSH_BANNER_01,
		PUSH_BANNER_02,
		PUSH_BANNER_03,
	};

	public static void sendEvent(eEvent i_Event) {
		
		int event_id = FixedData.instance.partytrackData[(int)i_Event];
		
		Partytrack.sendEvent(event_id);
		
		Debug.Log("[Partytrack]SendEvent -> " + i_Event + " : " + event_id);
	}
}
