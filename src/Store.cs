/*
 * Runs in-app coin purchases through Google Play billing and reports each one to the game server.
 * setup registers the billing event handlers and waits for billing support, and requestProducts
 * then loads the SKU list; both coroutines poll the shared isDone flag, which the event callbacks
 * set. A purchase goes from purchaseProduct (server age check, then the billing call) to
 * purchaseSucceededEvent (consume) to consumePurchaseSucceededEvent, which saves the transaction
 * locally and then calls buyGem to credit the coins on the server. restore runs buyGem again for
 * transactions still held in save data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using calvonor;

/// <summary>
/// アプリ内課金まわりの処理担当
/// </summary>
public class Store : SingletonMono<Store> {


	/// <summary>
	/// 購入する年齢状態
	/// </summary>
	private GlobalDefine.AgeType m_AgeType;
	/// <summary>
	/// Its integer value is sent as the age argument of the server's purchase check in
	/// purchaseProduct.
	/// </summary>
	public GlobalDefine.AgeType ageType { get { return m_AgeType; } set { m_AgeType = value; } }

	/// <summary>
	/// 初期化完了したか
	/// </summary>
	private bool initialized;

	/// <summary>
	/// リトライする回数
	/// </summary>
	private static readonly int AUTO_RETRY_COUNT = 3;
	/// <summary>
	/// Counts retries for initialisation or the inventory query; setup and requestProducts reset it
	/// to 0, so with the limit of 3 an operation gets at most four attempts.
	/// </summary>
	private int retryCounter;

	/// <summary>
	/// 初期化関数
	/// </summary>
	protected override void initializeSingleton() {
		// Adults (MORE20) are the default until the caller sets another age.
		ageType = GlobalDefine.AgeType.MORE20;
		initialized = false;
		retryCounter = 0;
	}

	/// <summary>
	/// Completion flag shared by the waiting coroutines and the billing callbacks; a callback must
	/// set it, or setup and requestProducts keep waiting.
	/// </summary>
	private bool isDone;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>The setup.</returns>
	public IEnumerator setup() {
		isDone = false;
		retryCounter = 0;
		// Once billing has been confirmed, later calls return at once without showing the loading
		// icon.
		if (initialized) {
			isDone = true;
			yield break;
		}
		LoadingIcon.instance.showConnecting();
		setupImpl();
		while (!isDone) yield return 0;
		LoadingIcon.instance.hideConnecting();
	}

	/// <summary>
	/// 購入で失敗した物を回収する
	/// </summary>
	/// <returns>The restore.</returns>
	public IEnumerator restore() {
		// Products are requested first, which also consumes any purchases still owned and so
		// starts buyGem for them through the consume callback.
		yield return StartCoroutine(requestProducts());
		// レシート情報取得
		TransactionData transactionData = SaveManager.instance.transactionData;
		if (transactionData.dict.Count == 0) {
			yield break;
		}
		if (transactionData.receipt == null) {
			transactionData.receipt = new Dictionary<string, ReceiptData>();
		}

		// The loop runs over a copy, so anything that changes the saved dictionary while buyGem
		// runs cannot break the enumeration.
		var dict = transactionData.dict.ToDictionary(pair => pair.Key, pair => pair.Value);
		foreach (var kvp in dict) {
			// Keys are used as transaction ids and values as product ids, the same order in which
			// consumePurchaseSucceededEvent saves them.
			ReceiptData receiptData = transactionData.receipt[kvp.Key];
			Debug.Log("Restore:" + kvp.Key + ":" + kvp.Value);
			yield return StartCoroutine(buyGem(kvp.Key, kvp.Value, receiptData.receipt, receiptData.signature));
		}
	}
		
	/// <summary>
	/// ストアにある商品情報を取得
	/// </summary>
	/// <returns>The products.</returns>
	public IEnumerator requestProducts() {
		// If billing never came up, initialized stays false and product requests are skipped.
		if (!initialized) {
			Debug.LogWarning("not finish initialize");
			yield break;
		}
		isDone = false;
		retryCounter = 0;
		LoadingIcon.instance.showConnecting();
		requestProductsImpl();
		while (!isDone) yield return 0;
		LoadingIcon.instance.hideConnecting();
	}

	/// <summary>
	/// ジュエルを購入する
	/// </summary>
	/// <returns>The gem.</returns>
	public IEnumerator buyGem(string transactionId, string productId, string receipt, string signature) {
		// Product id is mapped to the fixed shop entry, whose count, bonus, price and item id form
		// the server request.
		FixedShopCoinData.Param param = FixedData.instance.shopCoinData.findFromProductId(productId);

		ServerData serverData = ServerData.instance;
		if (serverData == null) {
			throw new UnityException("ServerData is Null");
		}
		yield return StartCoroutine(requestbuyGem(param.num, param.bonus, param.price, param.itemId, transactionId, receipt, signature));
	}

	/// <summary>
	/// ジュエルを購入するのリクエスト
	/// </summary>
	private IEnumerator requestbuyGem(int num, int bonus, int price, int itemId, string transactionId, string receipt, string signature) {
		ShopBuyGemAPI.Request req = new ShopBuyGemAPI.Request ();
		req.count = num;
		req.bonus = bonus;
		req.price = price;
		req.transaction_id = transactionId;
		req.receipt = receipt;
		req.signature = signature;
		yield return StartCoroutine(
			WebAPI.instance.requestShopBuyGem(
				itemId,
				req,
				onSuccessBuyGem
			)
		);
		// When the WebAPI has put up its own dialog, the method returns before hiding the loading
		// icon.
		if (WebAPI.instance.pushDialogDispose) {
			yield break;
		}
		LoadingIcon.instance.hideConnecting();
	}

	private void onSuccessBuyGem(ShopBuyGemAPI.Response res) {
		if (res == null) {
			Debug.LogWarning("ShopBuy.GemAPI.Response is Null");
			return;
		}
		if (res.user == null) {
			Debug.LogWarning("ShopBuy.GemAPI.Response user is Null");
			return;
		}
		GameObject obj = GameObject.Find ("PlayerProfile");
		if (obj) {
			HeaderUserStatusSetter hus = obj.GetComponent<HeaderUserStatusSetter>();
			// Header shows the sum of all three coin balances, for example 10 free + 5 paid + 0
			// tapjoy gives 15.
			int total = res.user.free_coin + res.user.pay_coin + res.user.tapjoy_coin;
			hus.havingCoinNum.text = total.ToString();
		}
	}

	/// <summary>
	/// 商品を購入する。購入基盤の自動リトライあり
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	public IEnumerator purchaseProduct(string productId) {
		FixedShopCoinData.Param param = FixedData.instance.shopCoinData.findFromProductId (productId);
		// Starts true and is only cleared by the server callback; the billing purchase starts only
		// when no dialog was pushed and the server allowed it.
		bool enabledPurchase = true;
		yield return StartCoroutine(
			WebAPI.instance.requestShopCheckPurchase(
				param.itemId,
				(int)ageType,
				(ShopCheckPurchaseAPI.Response res) => {
					enabledPurchase = res.is_enable_purchase;
				}
			)
		);
		if (WebAPI.instance.pushDialogDispose) {
			yield break;
		}
		if (!enabledPurchase) {
			showAgeRestrictionError();
			yield break;
		}

		// User id goes to the billing service as the developer payload of the purchase.
		string developerPayload = SaveManager.instance.localUserData.userId;
		GoogleIAB.purchaseProduct(productId, developerPayload);
	}

	#region Error Message

	// 商品情報取得の際のエラー
	private void showRequestProductsError(string message) {
		showErrorDialogFromDefineImpl("STORE_REQUEST_PRODUCT_ERROR");
	}

	/// <summary>
	/// 購入処理の際のエラー
	/// </summary>
	/// <param name="message">Message.</param>
	private void showPurchaseError(string message) {
		showErrorDialogImpl(message);
	}

	/// <summary>
	/// 購入処理の際のエラー<br/>
	/// Android特有のエラーコードをいれる<br/>
	/// A complete list of the default error codes here<br/>
	/// http://developer.android.com/reference/com/android/vending/billing/IInAppBillingService.html<br/>
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	private void showPurchaseError(int errorCode) {
		SmallConfirmDialog dialog = Dialog.instance.smallConfirm;
		dialog.ShowDialogOk();
		dialog.SetTextFromDefine("STORE_PURCHASE_ERROR");
		// Error code replaces the [%1] placeholder in the defined message, for example code 7
		// turns "[%1]" into "7".
		dialog.labelText.text = dialog.labelText.text.Replace("[%1]", errorCode.ToString()); 
		EventDelegate.Set (dialog.buttonOk.onClick, dialog.HideDialog);
	}

	/// <summary>
	/// 購入回数制限に引っかかったエラー
	/// </summary>
	private void showPurchaseRestrictionError() {
		showErrorDialogFromDefineImpl("STORE_PURCHASE_RESTRICTION");
	}

	private void showAgeRestrictionError() {
		showErrorDialogFromDefineImpl("STORE_PURCHASE_RESTRICTION");
	}

	private void showErrorDialogImpl(string message) {
		SmallConfirmDialog dialog = Dialog.instance.smallConfirm;
		dialog.ShowDialogOk();
		dialog.Text = message;
		EventDelegate.Set (dialog.buttonOk.onClick, dialog.HideDialog);
	}

	private void showErrorDialogFromDefineImpl(string messageDefine) {
		SmallConfirmDialog dialog = Dialog.instance.smallConfirm;
		dialog.ShowDialogOk();
		dialog.SetTextFromDefine(messageDefine);
		EventDelegate.Set (dialog.buttonOk.onClick, dialog.HideDialog);
	}
	#endregion

	#region Google IAB

	private List<GoogleSkuInfo> _products;
	public List<GoogleSkuInfo> products {
		get { return _products; }
	}

	public void initGIAB() {
		// IABを初期化。
		GoogleIAB.init(AppConfig.LICENSE_KEY);
	}
	/// <summary>
	/// Only shop entries that are non-null and have a non-empty product id are queried; the result
	/// comes back through the inventory events.
	/// </summary>
	protected void requestProductsImpl() {
		List<string> list = new List<string>();

		// 商品のリストを取得する
		var shopCoinParamList = FixedData.instance.shopCoinData.param;
		foreach(var param in shopCoinParamList) {
			if (param == null) continue;
			if (string.IsNullOrEmpty(param.productId)) continue;
			list.Add(param.productId);
		}
		GoogleIAB.queryInventory(list.ToArray());
	}

	/// <summary>
	/// Handlers are registered with static events and stay registered until OnApplicationQuit
	/// removes them.
	/// </summary>
	protected void setupImpl() {
		// IABを初期化。
		initGIAB();

		_products = new List<GoogleSkuInfo> ();

		// 各種イベント追加
		GoogleIABManager.billingSupportedEvent +=			billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent +=		billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent +=	queryInventorySucceededEvent;			
		GoogleIABManager.queryInventoryFailedEvent +=		queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent +=			purchaseSucceededEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += 	purchaseCompleteAwaitingVerificationEvent;		
		GoogleIABManager.purchaseFailedEvent +=				purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent +=	consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent +=		consumePurchaseFailedEvent;

	}

	void OnApplicationQuit()
	{
		// 各種イベント削除
		GoogleIABManager.billingSupportedEvent -=			billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -=		billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -=	queryInventorySucceededEvent;			
		GoogleIABManager.queryInventoryFailedEvent -=		queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -=			purchaseSucceededEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= 	purchaseCompleteAwaitingVerificationEvent;		
		GoogleIABManager.purchaseFailedEvent -=				purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -=	consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -=		consumePurchaseFailedEvent;

		GoogleIAB.unbindService();
	}
	/// <summary>
	/// Linear search over the last queried SKUs; returns null when no SKU has that product id.
	/// </summary>
	public GoogleSkuInfo findSKU(string productId) {
		for (int i = 0; i < products.Count; i++) {
			if (products [i].productId == productId)
				return products [i];
		}
		return null;
	}

	/// <summary>
	/// Both flags are set, so the waiting setup coroutine finishes and requestProducts is allowed.
	/// </summary>
	void billingSupportedEvent()					
	{
		initialized = true;
		isDone = true;
		Debug.Log( "billingSupportedEvent" );
	}

	void billingNotSupportedEvent( string error )	
	{
		Debug.LogError( "billingNotSupportedEvent: " + error );
		// Each failure before the limit calls init again and leaves isDone false; the fourth
		// failure ends setup with initialized still false.
		if (retryCounter < AUTO_RETRY_COUNT) {
			retryCounter++;
			initGIAB();
			Debug.LogWarning("Retry initGIAB count:"+retryCounter);
		} else {
			isDone = true;
		}
	}

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		// Replaces the SKU list with the result of the latest query.
		_products = skus;
		// 再度購入できるように、取得していた購入済みアイテムを消費アイテムに登録する
		foreach (var purchase in purchases) {
			GoogleIAB.consumeProduct(purchase.productId);
		}
		isDone = true;
	}

	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
		// Retries the query up to three times; only after that is the error dialog shown and the
		// waiting coroutine released.
		if (retryCounter < AUTO_RETRY_COUNT) {
			retryCounter++;
			requestProductsImpl();
			Debug.LogWarning("Retry requestProducts count" + retryCounter);
		} else {
			showRequestProductsError(error);
			isDone = true;
		}
	}

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ) {
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
		LoadingIcon l = LoadingIcon.instance;
		// Icon stays up until requestbuyGem or a failure handler hides it.
		if (l != null) l.showConnecting();
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		// Consuming the item lets it be bought again; crediting the coins waits for the consume
		// callback.
		GoogleIAB.consumeProduct(purchase.productId);
	}

	void purchaseFailedEvent( string error, int response )
	{
		Debug.Log( "purchaseFailedEvent: " + error +", response: " + response);
		LoadingIcon.instance.hideConnecting();
		// No dialog is shown in this case, though the loading icon is still hidden.
		if (response == -1005) return; // Canceled Error
		showPurchaseError(response);
	}
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		Debug.Log( "consumePurchaseSucceededEvent:json: " + purchase.originalJson );
		SaveManager sm = SaveManager.instance;
		// Transaction is saved before the server call, so restore can send it again if buyGem does
		// not complete.
		sm.transactionData.add(purchase.orderId, purchase.productId, purchase.originalJson, purchase.signature);
		sm.save();
		StartCoroutine(buyGem(purchase.orderId, purchase.productId, purchase.originalJson, purchase.signature)); // データ反映
	}

	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		LoadingIcon.instance.hideConnecting();
	}
	#endregion
}
