/*
 * Warning dialog for the sally-confirmation screen. Awake caches the child widgets, wires No to
 * hide the dialog, and wires Yes to hand control to the parent's moveToBattle. Start loads the
 * warning text and sets the panel depth, while show and close only toggle the object's active
 * state.
 */
using UnityEngine;

/// <summary>
/// 戦闘マップ - スキップ時に全滅してしまうユニットがいる場合の警告ダイアログ
/// </summary>
public class BattleLostWorningDialog : MonoBehaviour
{
  BattleMapConfirmSally m_ConfirmSallyScreen;
  MessageLoader m_Body;
  UIButton m_YesButton;
  UIButton m_NoButtion;
  UIPanel  m_Panel;

  private void Awake()
  {
    this.m_ConfirmSallyScreen = this.transform.parent.GetComponent<BattleMapConfirmSally>(); 
    // These child paths must match the prefab's hierarchy, because a missing "Body" or "YesNo"
    // child throws here.
    this.m_Body       = transform.FindChild( "Body" ).gameObject.AddComponent<MessageLoader>();
    this.m_YesButton  = transform.FindChild( "YesNo/Yes" ).GetComponent<UIButton>();
    this.m_NoButtion  = transform.FindChild( "YesNo/No" ).GetComponent<UIButton>();
    this.m_Panel      = GetComponent<UIPanel>();

    EventDelegate.Set( this.m_NoButtion.onClick, delegate() {
      this.close();
      CommonSEPlayer.findComponent().playCancel();
    });

    EventDelegate.Set( this.m_YesButton.onClick, delegate() {

      startBattle();
      CommonSEPlayer.findComponent().playCancel();
    });
  }

  private void Start()
  {
    m_Panel.depth = 5;
    this.m_Body.loadMessage( "MSG_BATTLE_MAP_LOST_WARNING" );
  }

  public void startBattle()
  {
    m_ConfirmSallyScreen.moveToBattle();
  }

  public void close()
  {
    this.gameObject.SetActive( false );
  }

  public void show()
  {

    this.gameObject.SetActive( true );
  }
}
