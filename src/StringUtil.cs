using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// String helpers: hashes for request signing, colour codes for rich text.
/// </summary>
public static class StringUtil
{
	/// <summary>
	/// Joins the objects' texts with the separator, hashes the UTF-8 bytes and writes each byte of
	/// the hash with the format, e.g. "{0:x2}" gives lower-case hex.
	/// </summary>
	public static string calcHash( List<object> objects, string separator, HashAlgorithm algorithm, string format )
	{
		var parts = new List<string>();
		foreach( object o in objects ) {
			parts.Add( o == null ? string.Empty : o.ToString() );
		}
		byte[] hash = algorithm.ComputeHash( Encoding.UTF8.GetBytes( string.Join( separator, parts.ToArray() ) ) );

		var builder = new StringBuilder();
		foreach( byte b in hash ) {
			builder.AppendFormat( format, b );
		}
		return builder.ToString();
	}

	/// <summary>
	/// RRGGBBAA, as a rich text colour tag takes it.
	/// </summary>
	public static string toHexString( Color color )
	{
		return toHexByte( color.r ) + toHexByte( color.g ) + toHexByte( color.b ) + toHexByte( color.a );
	}

	private static string toHexByte( float value )
	{
		return ( (int)System.Math.Round( Mathf.Clamp01( value ) * 255f ) ).ToString( "X2" );
	}
}
