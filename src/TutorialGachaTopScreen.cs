/*
 * Gacha start screen shown during the tutorial. Its button fades the screen to black, hides the
 * gacha movie and opens the controller's result screen for the tutorial card. It depends on
 * controller and cardId being set by TutorialController before it is shown or pressed.
 */
using UnityEngine;
using calvonor;

public class TutorialGachaTopScreen : ScreenBase {
	private TutorialController m_Controller;
	
	private int m_CardId;
	
	public TutorialController controller { get{ return m_Controller; } set{ m_Controller = value; } }
	
	public int cardId { get{ return m_CardId; } set{ m_CardId = value; } }
	
	private UIButton m_GachaButton;
	
	protected override void Awake() {
		base.Awake();
		
		m_GachaButton = transform.FindChild( "TutorialGachaTop/StartGacha" ).GetComponent<UIButton>();
		// Set replaces any existing onClick handlers, so the button only ever calls
		// pushGachaButton.
		EventDelegate.Set( m_GachaButton.onClick, new EventDelegate.Callback( pushGachaButton ) );
	}
	
	private void pushGachaButton() {
		m_SEPlayer.playTap();
		
		AudioPlayer.findComponent().stopCurrentBGMWithFade( 0.5f );
		
		// The gacha movie is hidden and the result screen opened only once the fade-out has
		// finished.
		SingletonMono<Fade>.instance.startFadeOut(
			Color.black,
			() => {
				controller.m_Gacha.gameObject.SetActive( false );
				
				startGacha();
			}
		);
	}
	
	public override void showCaption() {
		captionRoot.gachaTopCaption.show( this, null );
	}
	
	/// <summary>
	/// The result screen is started with the card chosen by the controller and 0 as its second
	/// argument before this screen hides itself.
	/// </summary>
	private void startGacha() {
		controller.m_GachaGetScreen.showScreen();
		
		controller.m_GachaGetScreen.startGachaGet(
			cardId,
			0
		);
		
		hideScreen();
	}
	
	/// <summary>
	/// The fixed menu is made visible but its footer colliders are disabled, so footer buttons
	/// cannot be pressed during the tutorial.
	/// </summary>
	public override void showScreen() {
		base.showScreen();
		
		controller.activeFixedMenu( true );
		
		var footerMenu = GameObject.Find( "FixedMenu" ).transform.Find( "Footer/CommonFooterMenuSD.psd" ).gameObject.GetComponent<FooterMenu>();
		footerMenu.setColliderEnabled( false );
	}
	
	public void activateGachaButton( bool value ) {
		m_GachaButton.setColliderEnaibled( value );
	}
}
