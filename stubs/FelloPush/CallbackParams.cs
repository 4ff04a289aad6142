// Stand-in for the FelloPush SDK's launch parameters: the JSON handed to the game when it is opened from a message.
public class CallbackParams
{
	public string id;
}
