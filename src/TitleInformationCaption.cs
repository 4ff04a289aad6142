using UnityEngine;

/// <summary>
/// インフォメーションのタイトル.
/// </summary>
public class TitleInformationCaption : CaptionBase {
	/// <summary>
	/// キャプションのセットアップ.
	/// </summary>
	protected override void setupCaption()
	{
		//ImageSetup.
		setCaptionImage("TitleInformationList");
		// The caption image and the back button use the same name, so both must be renamed
		// together.
		setCaptionBgLong();
		setBackButton("TitleInformationList");

	}
}
