/// <summary>
/// Holds a single host name string, serializable by Unity.
/// </summary>
[System.Serializable]
public class DnsData{
	public string host;
}
