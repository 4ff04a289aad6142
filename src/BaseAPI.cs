/*
 * Shared base for the game's web API components. Each subclass packs its body with MsgPack in
 * requestImpl and posts it through HttpClientMono's requestPOST, while this class supplies the
 * URL, the request headers, a hash helper, and the failure and timeout handlers that fill state,
 * errorCode and errorMessage. Awake must run first so the timeout and handlers are wired, and
 * subclasses then register their own success handler after base.Awake. Callers yield on request()
 * and afterwards read state or isError, because outcomes come back through these fields and not
 * through a return value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using calvonor;

public abstract class BaseAPI : HttpClientMono {
	/// <summary>
	/// reset puts a component back to NONE, the failure and timeout handlers set FAILED or TIMEOUT,
	/// and the subclasses' success callbacks set SUCCESS.
	/// </summary>
	public enum State {
		NONE,
		CONNECTING,
		TIMEOUT,
		FAILED,
		SUCCESS,
	}
	
	/// <summary>
	/// Fields shared by every response; result 0 means success and any other value is treated as an
	/// error code by invalidSuccessCode, and server_at is parsed with DateTime.Parse by the
	/// subclasses.
	/// </summary>
	public class ResponseBase {
		public int result;
		public string server_at;
		public string message;
	}
	
	#region Settings
	
	private static readonly float TIMEOUT;
	
	private static readonly string API_SECRET_KEY = "YOUR_API_SECRET_KEY";
	private static UUIDGenerator m_UUIDGen;
	
	#endregion
	
	#region Progress
	
	private State m_State;
	protected int m_ErrorCode;
	protected string m_ErrorMessage;
	
	#endregion
	
	public State state {
		get {
			return m_State;
		}
		set {
			m_State = value;
		}
	}
	
	public int errorCode {
		get {
			return m_ErrorCode;
		}
	}
	
	public string errorMessage {
		get {
			return m_ErrorMessage;
		}
	}
	
	protected bool m_IsRetry;
	public bool isRetry {
		get{ return m_IsRetry; }
	}
	
	/// <summary>
	/// NONE, CONNECTING and SUCCESS all read as false, so a request that has not finished yet does
	/// not count as an error.
	/// </summary>
	public bool isError {
		get {
			return ( state == State.FAILED || state == State.TIMEOUT );
		}
	}
	
	/// <summary>
	/// A stored DNS host takes priority over GlobalDefine.API_HOST; for endPoint
	/// "/battle/result/1/2/3" the result is protocol + "://" + host + ":" + API_PORT +
	/// "/battle/result/1/2/3", with the protocol chosen per host.
	/// </summary>
	public static string makeURL( string endPoint ){
		var dns = SingletonMono<SaveManager>.instance.dnsData;
		string serverHost;
		if( string.IsNullOrEmpty( dns.host ) == true )
		{
			serverHost = GlobalDefine.API_HOST;
		}
		else
		{
			Debug.Log( "Host from dns api : "+dns.host );
			serverHost = dns.host;
		}
		string url = GlobalDefine.apiProtocol( serverHost ) + "://" + serverHost + ":" + GlobalDefine.API_PORT + endPoint;
		Debug.Log( "Call : " + url );
		return url;
	}
	
	/// <summary>
	/// A new dictionary is built on every read, so each access carries a fresh request_id; the UUID
	/// generator is created lazily once and shared by all subclasses.
	/// </summary>
	protected static Dictionary<string, string> requestHeader {
		get {
			var requestHeader = new Dictionary<string, string>();
			
			if( m_UUIDGen == null ) {
				m_UUIDGen = new UUIDGenerator();
			}
			requestHeader.Add( "request_id",  m_UUIDGen.ganerateV4() );
			
			string userId = SingletonMono<SaveManager>.instance.localUserData.userId;
			if( !string.IsNullOrEmpty( userId ) ) {
				requestHeader.Add( "vege_authorization_id", userId );
			}
			
			string accessKey = SingletonMono<SaveManager>.instance.localUserData.accessKey;
			if( !string.IsNullOrEmpty( accessKey ) ) {
				requestHeader.Add( "access_key",  accessKey );
			}
			
			requestHeader.Add( "platform", GlobalDefine.platformId.ToString() );
			requestHeader.Add( "client_version", GlobalDefine.CLIENT_VERSION );
			
			requestHeader.Add( "dlc_version", SingletonMono<SaveManager>.instance.versionData.dlcVersion.ToString() );
			
			return requestHeader;
		}
	}
	
	/// <summary>
	/// The caller's header must contain every key read here; vege_authorization_id is only added
	/// when a user id is stored, and a missing key makes the indexer throw KeyNotFoundException.
	/// The key, the header values in this fixed order and then the extra objects are passed to
	/// StringUtil.calcHash with ":" as separator and SHA-512 as the hasher.
	/// </summary>
	protected static string calcVerifier( Dictionary<string, string> header, List<object> objects ){
		var verifier = new List<object>();
		verifier.Add( API_SECRET_KEY );
		verifier.Add( header[ "request_id" ] );
		verifier.Add( header[ "vege_authorization_id" ] );
		verifier.Add( header[ "platform" ] );
		verifier.Add( header[ "client_version" ] );
		verifier.Add( header[ "dlc_version" ] );
		
		for( int i = 0; i < objects.Count; i++ ){
			verifier.Add( objects[ i ] );
		}
		
		return StringUtil.calcHash( verifier, ":", new SHA512Managed(), "{0:x2}" );
	}
	
	/// <summary>
	/// timeout, onFailed and onTimeout are HttpClientMono fields, so a request started before Awake
	/// would run without these handlers.
	/// </summary>
	protected virtual void Awake() {
		timeout = TIMEOUT;
		onFailed = eventOnFailed;
		onTimeout = eventOnTimeout;
	}
	
	public virtual void reset() {
		state = State.NONE;
		m_ErrorCode = 0;
	}
	
	/// <summary>
	/// Every response header is logged as a tab-indented key/value line before the status and error
	/// code are recorded.
	/// </summary>
	protected virtual IEnumerator eventOnFailed( WWW www ){
		string allResponseHeaders = string.Empty;
		foreach( var kv in www.responseHeaders ){
			allResponseHeaders += "\t" + kv.Key + " = " + kv.Value + "\n";
		}
		Debug.LogError( "Failed : " + this + " / " + www.error + "\n" + allResponseHeaders );
		state = State.FAILED;
		m_ErrorMessage = www.error;
		m_ErrorCode = errorCodeExtraction( www.error );
		yield break;
	}
	
	protected virtual IEnumerator eventOnTimeout( WWW www ){
		Debug.LogError( "Timeout : " + this );
		state = State.TIMEOUT;
		m_ErrorMessage = "Timeout : " + this;
		m_ErrorCode = WebAPIErrorCode.TIMEOUT;
		yield break;
	}
	
	public IEnumerator request(){
		yield return StartCoroutine( requestImpl() );
	}
	
	protected abstract IEnumerator requestImpl();
	
	/// <summary>
	/// Only the first space-separated token is parsed: "404 Not Found" gives 404, while text that
	/// does not start with a number gives WebAPIErrorCode.UNKNOWN.
	/// </summary>
	private int errorCodeExtraction( string i_ErrorText ) {
		int returnValue = 0;
		
		string[] splitErrorCode = i_ErrorText.Split( " ".ToCharArray() );
		
		if( int.TryParse( splitErrorCode[ 0 ], out returnValue ) ) {
			return returnValue; 
		}
		
		return WebAPIErrorCode.UNKNOWN;
	}
	
	/// <summary>
	/// Returns true when the response must be rejected; for result 3 it stores 3 in m_ErrorCode,
	/// sets FAILED and returns true, while result 0 changes nothing.
	/// </summary>
	protected bool invalidSuccessCode( int result ) {
		if( result == 0 ) {
			return false;
		}
		
		m_ErrorCode = result;
		state = State.FAILED;
		
		return true;
	}
}
