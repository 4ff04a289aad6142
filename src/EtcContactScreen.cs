/*
 * A ScreenBase screen that shows the credit caption on enable and again in Start, after the base
 * setup has run.
 */
using UnityEngine;

public class EtcContactScreen : ScreenBase
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnEnable() {
		base.OnEnable();
		showCaption ();
	}
	
	private void OnDisable() {}

	private void Start()
	{
		showCaption();
	}

	public override void showCaption() {
		captionRoot.etcCreditCaption.show (this, null);
	}

}
