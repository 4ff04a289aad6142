// Stand-in for the FelloPush SDK's message record: one message from the push server's inbox.
public class Message
{
	public string message_id;
	public string title;
	/// <summary>Unix seconds.</summary>
	public long delivered_at;
	/// <summary>1 once read.</summary>
	public int read;
	public string url;
}
