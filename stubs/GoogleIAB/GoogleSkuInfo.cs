// Stand-in for the Google in-app billing plugin's product record.
public class GoogleSkuInfo
{
	public string productId;
}
