// Stand-in for the Google in-app billing plugin's purchase record.
public class GooglePurchase
{
	public string productId;
	public string orderId;
	/// <summary>The purchase as the store reports it, as JSON.</summary>
	public string originalJson;
	public string signature;

	public override string ToString()
	{
		return "productId: " + productId + ", orderId: " + orderId;
	}
}
