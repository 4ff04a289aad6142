/*
 * Keeps one shared set of references to the scene's confirm, server-error and loading dialogs. It
 * looks them up by object name when the singleton initializes and again after every level load.
 * The confirm and small-confirm accessors read through the common confirm component.
 */
using UnityEngine;

public class Dialog : calvonor.SingletonMono<Dialog>
{
	private CommonConfirmDialog         m_CommonConfirm;
	private LoadDialogViewer						m_LoadViewer;
	private ServerConnectionErrorDialog m_ServerErrorDialog;

	public CommonConfirmDialog commonDialog
	{
		get { return m_CommonConfirm; }
	}

	public ConfirmDialog confirm
	{
		get { return m_CommonConfirm.confirmDialog; }
	}

	public SmallConfirmDialog smallConfirm
	{
		get { return m_CommonConfirm.smallConfirmDialog; }
	}


	public LoadDialogViewer loadViewer
	{
		get { return m_LoadViewer; }
    set { m_LoadViewer = value; }
	}

	public ServerConnectionErrorDialog serverErrorDialog
	{
		get { return m_ServerErrorDialog; }
	}


  protected override void initializeSingleton()
  {
    link();
  }

	void OnLevelWasLoaded (int level)
	{
		link ();
	}
	
	/// <summary>
	/// An object that is not found leaves its earlier references unchanged. Each component that is
	/// found is initialized right after lookup.
	/// </summary>
	public void link()
	{
		GameObject go = GameObject.Find( "CommonConfirmDialogSD.psd");
		GameObject load = GameObject.Find( "CommonConnectingDialogSD.psd");

		if( go )
		{
			m_ServerErrorDialog = go.GetComponent<ServerConnectionErrorDialog>();
			m_CommonConfirm = go.GetComponent<CommonConfirmDialog>();
			m_CommonConfirm.initialize();
		}

		if( load )
		{
			m_LoadViewer = load.GetComponent<LoadDialogViewer>();
			m_LoadViewer.initialize();
		}
	}
}
