/*
 * Scrolls a help message label across the footer in a loop. The TweenPosition moves the label from
 * the right to x -330. loadMessage sets the text and then moves the start point by the printed
 * width, so longer text starts further right.
 */
using UnityEngine;

public class HelpMessage : MonoBehaviour {
	private MessageLoader m_Message;
   private TweenPosition m_TweenPos;
   private UILabel m_Label;
	
	private void Awake()
	{
		m_Message = gameObject.AddComponent<MessageLoader>();
      m_TweenPos = gameObject.AddComponent<TweenPosition>();
      m_Label = GetComponent<UILabel>();
      
      m_TweenPos.from = new Vector3(640f,45f,0f);
      m_TweenPos.to = new Vector3(-330f,45f,0f);
      m_TweenPos.duration = GlobalDefine.FOOTER_MSG_SCROLL_SPEED;
      m_TweenPos.style = UITweener.Style.Loop;
      
      // The MessageLoader was added to this object, so this deactivates the help message itself
      // until loadMessage turns it back on.
      m_Message.gameObject.SetActive(false);
	}

   public void loadMessage(string messageDefine)
   {
      if(!m_Message.gameObject.activeSelf){
         m_Message.gameObject.SetActive(true);
      }
      m_Message.loadMessage(messageDefine);
            
      Vector2 textSize = m_Label.printedSize;
      // A printed width of 500 gives a start of 830 and a duration of 830 divided by
      // FOOTER_MSG_SCROLL_SPEED, so longer text also takes longer to scroll.
      float startPos = textSize.x + 330f;
      m_TweenPos.from = new Vector3(startPos,45f,0f);
      m_TweenPos.duration = startPos/GlobalDefine.FOOTER_MSG_SCROLL_SPEED;
      m_TweenPos.ResetToBeginning();
   }
}
