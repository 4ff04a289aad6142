using System;

/// <summary>
/// Makes random (version 4) UUIDs, e.g. the request id of every server call.
/// </summary>
public class UUIDGenerator
{
	private Random m_Random = new Random();

	/// <summary>
	/// 122 random bits, with the version (4) and variant (10xx) bits set: "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".
	/// </summary>
	public string ganerateV4()
	{
		byte[] bytes = new byte[16];
		m_Random.NextBytes( bytes );
		bytes[6] = (byte)( ( bytes[6] & 0x0F ) | 0x40 );
		bytes[8] = (byte)( ( bytes[8] & 0x3F ) | 0x80 );

		string hex = BitConverter.ToString( bytes ).Replace( "-", "" ).ToLower();
		return hex.Substring( 0, 8 ) + "-" + hex.Substring( 8, 4 ) + "-" + hex.Substring( 12, 4 ) + "-" + hex.Substring( 16, 4 ) + "-" + hex.Substring( 20, 12 );
	}
}
