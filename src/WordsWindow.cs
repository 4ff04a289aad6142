/*
 * Text window that remembers its starting local position and hides itself in Awake; hide restores
 * that position each time. show(string) sets the text and shows the window without the OK button,
 * while show(bool) shows the OK button only when asked.
 */
using UnityEngine;

public class WordsWindow : MonoBehaviour {
   private UILabel m_Text;
   private Vector3 m_InititalPos;
   private GameObject m_OkButtonObj;
   
   public bool isActive{
      get{
         return gameObject.activeSelf;
      }
   }
   
   private void Awake()
   {
      m_Text = transform.FindChild("WordsText").GetComponent<UILabel>();
      m_OkButtonObj = transform.FindChild("WordsWindowOk").gameObject;
      m_InititalPos = transform.localPosition;
      
      hide();
   }
   
   public void show(bool i_IsShowOkButton=false)
   {
      gameObject.SetActive(true);
      m_OkButtonObj.SetActive(i_IsShowOkButton);
   }
   
   public void show(string i_Text)
   {
      setUp(i_Text);
      show();
   }
   
   public void setUp(string i_Text)
   {
      m_Text.text = i_Text;
   }
   
   public void setupTextFromDefine(string messageDefine)
   {
      // The text comes from the fixed text table, looked up by define name.
      m_Text.text = FixedData.instance.textData.findFromDefineName(messageDefine).message;
   }
   
   public void hide()
   {
      gameObject.SetActive(false);
      // Undoes any movement made while the window was shown, so the next show starts from the
      // Awake position.
      transform.localPosition = m_InititalPos;
   }
}
