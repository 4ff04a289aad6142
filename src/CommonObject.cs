/*
 * Scene startup setup: initializes calvonor.CloneObject and turns off multi-touch input.
 */
using UnityEngine;

/// <summary>
/// 共通初期化
/// シーン起動時に初期化したいものを入れておく
/// </summary>
public class CommonObject : calvonor.SingletonMono<CommonObject> {
	protected override void initializeSingleton()
	{
		
		calvonor.CloneObject.initialize();
		
		Input.multiTouchEnabled = false;
		
	}
}
