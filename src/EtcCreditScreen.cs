/*
 * A ScreenBase screen whose caption is the credit caption.
 */
using UnityEngine;

public class EtcCreditScreen : ScreenBase
{

	protected override void Awake()
	{
		base.Awake();
	}

	public override void showCaption() {
		captionRoot.etcCreditCaption.show (this, null);
	}

}
