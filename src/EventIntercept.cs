/*
 * Blocks input by turning on a camera and a covering widget. The widget is either one that spans
 * everything, or one stretched between two named anchor objects.
 */
using UnityEngine;

public class EventIntercept : MonoBehaviour 
{
	public UIWidget m_Intercept;
	public UIWidget m_InterceptAll;

	public Camera m_Camera;

	/// <summary>
	/// Pins the partial blocker's bottom edge to the top of one object and its top edge to the
	/// bottom of another, so it fills the gap between them. An empty name or an unfound object
	/// leaves that edge as it was. The call ends with everything hidden.
	/// </summary>
	public void init( string i_AnchorTop = "", string i_AnchorBottom = "" )
	{
		if( !string.IsNullOrEmpty( i_AnchorBottom ) )
		{
			GameObject anchor = GameObject.Find( i_AnchorBottom );
			if( anchor != null )
			{
				m_Intercept.bottomAnchor.target = anchor.transform;
				m_Intercept.bottomAnchor.Set(1, 0);
			}
		}

		if( !string.IsNullOrEmpty( i_AnchorTop ) )
		{
			GameObject anchor = GameObject.Find( i_AnchorTop );
			if( anchor != null )
			{
				m_Intercept.topAnchor.target = anchor.transform;
				m_Intercept.topAnchor.Set(0, 0);
			}
		}

		m_Intercept.ResetAnchors();
		m_Intercept.UpdateAnchors();

		EndIntercept();
	}

	public void Intercept( bool i_IsInterceptAll = true )
	{
		m_Camera.gameObject.SetActive( true );
		
		// The default of true blocks the whole screen; false shows only the anchored blocker.
		if( i_IsInterceptAll ){ m_InterceptAll.gameObject.SetActive( true ); }
		else				 { m_Intercept.gameObject.SetActive( true ); }
	}

	public void EndIntercept()
	{
		m_Intercept.gameObject.SetActive( false );
		m_InterceptAll.gameObject.SetActive( false );
		m_Camera.gameObject.SetActive( false );
	}
}
