/*
 * Wraps the Tapjoy SDK to report purchases and show placement content, turning the SDK's static
 * events into state that the show coroutine polls. show requests content and waits until a request
 * or content-ready handler clears the pending flag. It then either shows the content and keeps the
 * success action until dismissal, or runs the failure callback. The mesh collider is enabled at
 * the start of show and turned off when show ends without a connection, on failure, or on
 * dismissal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TapjoyUnity;
using calvonor;

public class TapjoyController : SingletonMono<TapjoyController>
{
  /// <summary>
  /// Placement from the most recent show call, replaced on each call.
  /// </summary>
  TJPlacement m_ShowPlacement;

  /// <summary>コールバック抑制フラグ</summary>
  bool m_IsPlacementRequest;

  /// <summary>成功アクション</summary>
  System.Action m_SuccessAction;

  /// <summary>コライダー</summary>
  public MeshCollider m_Collider;

  public bool isCollider
  {
    get { return m_Collider.enabled; }
    set { m_Collider.enabled = value; }
  }

  /// <summary>
  /// Hooks up the handlers that drive show. The request and content-ready handlers clear the
  /// pending flag, and the dismiss handler runs the stored success action.
  /// </summary>
  protected override void initializeSingleton()
  {
    Tapjoy.OnConnectSuccess += HandleConnectSuccess;
    Tapjoy.OnConnectFailure += HandleConnectFailure;
    // Request
    TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
    TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;

    // Content
    TJPlacement.OnContentReady += HandlePlacementContentReady;
    TJPlacement.OnContentShow += HandlePlacementContentShow;
    TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
  }

  /// <summary>
  /// タップジョイに送信
  /// </summary>
  public void tracking(string productId, string currencyCode)
  {
    // Takes the name and price for the product from fixed shop data and sends them with the given
    // currency code.
    FixedShopCoinData.Param param = SingletonMono<FixedData>.instance.shopCoinData.findFromProductId(productId);
    Tapjoy.TrackPurchase(param.name, currencyCode, param.price, null);
    Debug.Log("Send Tapjoy Purchase: name ->" + param.name + ": currencyCode ->" + currencyCode + ": price ->" + param.price);
  }

  /// <param name="connecting">接続中</param>
  /// <param name="pretreatment">前処理</param>
  public IEnumerator show(string placementName, System.Action connecting = null, System.Action pretreatment = null, System.Action success = null, System.Action Failure = null)
  {
    isCollider = true;
    Debug.Log("SHOW -> " + placementName);
    // ユーザーID
    Tapjoy.SetUserID(SaveManager.instance.localUserData.userId);

    // Acts as an if. When there is no connection the body runs once: it calls connecting, turns
    // the collider off and ends the coroutine.
    while (!Tapjoy.IsConnected)
    {
      if (connecting != null) { connecting.Invoke(); }
      isCollider = false;
      yield break;
    }

    m_ShowPlacement = TJPlacement.CreatePlacement(placementName);
    // A null placement ends the coroutine without running any callback.
    if (m_ShowPlacement == null) { yield break; }

    // Request Content
    m_IsPlacementRequest = true;
    // The flag is set before the request so that a handler firing in response can clear it. The
    // flag is a single shared field, so overlapping show calls wait on the same value.
    m_ShowPlacement.RequestContent();
    // Checks once per frame until a handler clears the flag. If no handler fires, this keeps
    // waiting.
    while (m_IsPlacementRequest)
    {
      yield return 0;
    }

    if (m_ShowPlacement.IsContentAvailable())
    {
      // Kept for HandlePlacementContentDismiss, which runs it and turns the collider off when the
      // content is closed.
      m_SuccessAction = success;
      // Show Content
      if (pretreatment != null) { pretreatment.Invoke(); }
      m_ShowPlacement.ShowContent();

    }
    else
    {
      // Reached both after a request failure and after a successful request that has no content.
      if (Failure != null) { Failure.Invoke(); }
      isCollider = false;
    }
  }

  public void HandleConnectSuccess()
  {
    Debug.Log("Tapjoy Unity: Handle Connect Success");
  }

  public void HandleConnectFailure()
  {
    Debug.Log("Tapjoy Unity: Handle Connect Failure");
  }

  public void HandlePlacementRequestSuccess(TJPlacement placement)
  {
    if (placement.IsContentAvailable())
    {
      Debug.Log("Tapjoy Unity: Content available for " + placement.GetName());
    }
    else
    {
      Debug.Log("Tapjoy Unity: No content available for " + placement.GetName());
    }
    m_IsPlacementRequest = false;
  }

  public void HandlePlacementRequestFailure(TJPlacement placement, string error)
  {
    Debug.Log("Tapjoy Unity: HandlePlacementRequestFailure");
    Debug.Log("Tapjoy Unity: Request for " + placement.GetName() + " has failed because: " + error);
    m_IsPlacementRequest = false;
  }

  public void HandlePlacementContentReady(TJPlacement placement)
  {
    if (placement.IsContentAvailable())
    {
      Debug.Log("Tapjoy Unity: HandlePlacementContentReady");
    }
    else
    {
      Debug.Log("Tapjoy Unity: no content");
    }
    // Content-ready clears the flag too, so whichever of these handlers fires first releases show.
    m_IsPlacementRequest = false;
  }

  public void HandlePlacementContentShow(TJPlacement placement)
  {
    Debug.Log("Tapjoy Unity: HandlePlacementContentShow");
  }

  public void HandlePlacementContentDismiss(TJPlacement placement)
  {
    Debug.Log("Tapjoy Unity: HandlePlacementContentDismiss");
    // The action stays stored after it runs and is replaced only by the next show that finds
    // content.
    if (m_SuccessAction != null) { m_SuccessAction.Invoke(); }
    isCollider = false;
  }

}
