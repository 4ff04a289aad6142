/*
 * A UI button that reports state changes to two optional callbacks after the base class has
 * applied the state: entering Pressed calls onPressedCallBack, and any other state calls
 * onNormalCallBack.
 */
using UnityEngine;

public class StageListItemButton : UIButton {


	// ボタンが押された時のコールバック
	public System.Action onPressedCallBack = null;

	// ボタンが離された時のコールバック
	public System.Action onNormalCallBack = null;



    public override void SetState(UIButtonColor.State state, bool immediate)
    {
        base.SetState(state, immediate);

		if( state == UIButtonColor.State.Pressed )
		{
			if( onPressedCallBack != null )
			{
				onPressedCallBack();
			}
		}
		else
		{
			if( onNormalCallBack != null )
			{
				onNormalCallBack();
			}
		}
    
    }



}
