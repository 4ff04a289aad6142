// Stand-in for the PartyTrack SDK's event call: a tracking service that records nothing and sends nothing.
public static class Partytrack
{
	public static void sendEvent(int eventId)
	{
	}
}
