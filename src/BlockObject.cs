/*
 * Runs one farm plot. initialize builds the plot's tap button, plant images and gauge from
 * template objects, and loads the plot's GrowthData by blockId. Each frame, updateStatus works out
 * the growth level from the record's start, end and remaining time. It then updates the images and
 * the ready effect. A tap goes to checkStatus, which picks the next step from the purchase state
 * and growth level: the buy-land dialog, the seed list, the status dialog, or a harvest that fades
 * the screen before showing the harvest screen. While a harvest is running, m_IsHarvestAnim stops
 * both updates and taps.
 */
using UnityEngine;
using System.Collections;

public class BlockObject : MonoBehaviour {

	public FarmTopScreen m_MyScreen;
	public int blockId;
	public GrowthEffectPlayer m_EffectPlayer;
	/// <summary>
	/// Size of the box collider on the generated BlockButton child.
	/// </summary>
	private readonly Vector3 BLOCK_COLLIDER_SIZE = new Vector3(120, 120, 1);
	/// <summary>
	/// Tilt given to the BlockButton so its square collider lines up with the block sprite; it is
	/// applied as world euler angles.
	/// </summary>
	private readonly Vector3 BLOCK_COLLIDER_EULER = new Vector3(60, 1.5f, 45);
	/// <summary>
	/// Each block sprite's depth is raised by blockId times this value. With 15, block 0 keeps its
	/// base depth, block 1 gets +15 and block 2 gets +30, so later blocks draw above earlier ones
	/// with room for the layers in between.
	/// </summary>
	private readonly int BLOCK_SPRITE_DEPTH_MARGIN = 15;
	private readonly int SALL_BLOCK_SPRITE_DEPTH_MARGIN = 1;
	/// <summary>
	/// The gauge sits 100 above the block sprite so it draws over the plant images.
	/// </summary>
	private readonly int GAUGE_SPRITE_DEPTH_MARGIN = 100;
	
	public UIButton m_Button;
	public UISprite m_Sprite;
	private UISprite m_SaleBlock;
	/// <summary>
	/// The level last pushed to the images. changePlantImage compares it with m_Seed.growthLv to
	/// skip swaps when nothing has changed.
	/// </summary>
	private int m_GrowthLv = 0;
	[SerializeField]
	private GrowthData m_Seed;
	private GrowthLvImageController m_PlantImageSwitcher;
	public GrowthLvImageController plantImageSwitcher
	{
		get
		{
			return m_PlantImageSwitcher;
		}
	}
	private GrowthGaugeController m_GrowthGaugeController;
	
	private HeaderUserStatusSetter m_UserStatus;
	
	/// <summary>
	/// Set when a harvest request starts and cleared in the fade-out callback. While it is set,
	/// updateStatus and checkStatus return at once.
	/// </summary>
	private bool m_IsHarvestAnim = false;
	
	/// <summary>
	/// Seconds used for both the screen fade and the BGM fade during a harvest.
	/// </summary>
	private float	m_FadeDuration = 0.3f;

	private CommonSEPlayer	m_SEPlayer;
	
	/// <summary>
	/// In tutorial mode, the farm colliders stay as they are during a harvest. The plant callback
	/// runs after the server calls instead of before them, and tutorial progress requests are sent.
	/// </summary>
	public bool	isTutorial;
	/// <summary>
	/// blockId must be set before this runs, because both the depth offset and the growth record
	/// lookup use it.
	/// </summary>
	public void initialize()
	{
		if(m_MyScreen == null)
		{
			m_MyScreen = GameObject.Find("FarmTopSD.psd").GetComponent<FarmTopScreen>();
		}
		
		m_Sprite = transform.FindChild("Block").GetComponent<UISprite>();
		
		var lwfObj = GameObject.Find ("LWF");
		// The growth effect player is the child under LWF/GrowthEffect that has the same name as
		// this block's GameObject.
		m_EffectPlayer = lwfObj.transform.FindChild("GrowthEffect/" + gameObject.name).GetComponent<GrowthEffectPlayer>();
		var saleBlock = transform.FindChild("SaleBlock");
		// The sale overlay is optional; without it, activateBlock only toggles the block sprite.
		if (saleBlock)
		{
			m_SaleBlock = saleBlock.GetComponent<UISprite>();
		}
		
		// ブロック用のボタンオブジェクトを作成
		var obj = new GameObject("BlockButton");
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
		obj.layer = gameObject.layer;
		obj.transform.localPosition = new Vector3(0f, 5f);
		obj.transform.eulerAngles = BLOCK_COLLIDER_EULER;
		var collider = obj.AddComponent<BoxCollider>();
		collider.size = BLOCK_COLLIDER_SIZE;
		m_Button = obj.AddComponent<UIButton>();
		// The press tween starts on the block sprite; changePlantImage moves it to the current
		// plant image later.
		m_Button.tweenTarget = m_Sprite.gameObject;
		m_Button.hover = Color.white;
		m_Button.pressed = Color.white;
		m_SEPlayer = CommonSEPlayer.findComponent ();
		// EventDelegate.Set replaces any existing click handlers, so a tap runs checkStatus and
		// then plays the tap sound.
		EventDelegate.Set(m_Button.onClick, delegate()
		{
			checkStatus();
			m_SEPlayer.playTap();
		});
		
		// 葉肥料用の画像オブジェクトを作成
		var plantImageObj = (GameObject)Object.Instantiate(transform.parent.FindChild("Growth").gameObject);
		m_PlantImageSwitcher = plantImageObj.AddComponent<GrowthLvImageController>();
		m_PlantImageSwitcher.name = "GrowthImage";
		m_PlantImageSwitcher.transform.parent = transform;
		m_PlantImageSwitcher.transform.localScale = Vector3.one;
		var template = m_PlantImageSwitcher.transform.FindChild("FramGrowthLv1");
		// Shifts the clone so its level-1 image sits where the block sprite is: the clone's
		// position is the sprite position minus that child's position.
		m_PlantImageSwitcher.transform.localPosition = m_Sprite.transform.localPosition - template.localPosition;
		m_PlantImageSwitcher.gameObject.SetActive(true);
		m_PlantImageSwitcher.initialize();
		// ゲージ用の画像オブジェクトを作成
		var growthGaugeObj = (GameObject)Object.Instantiate(transform.parent.FindChild("GrowthGauge").gameObject);
		m_GrowthGaugeController = growthGaugeObj.AddComponent<GrowthGaugeController>();
		m_GrowthGaugeController.name = "GrowthGauge";
		m_GrowthGaugeController.transform.parent = transform;
		m_GrowthGaugeController.transform.localScale = Vector3.one;
		m_GrowthGaugeController.transform.localPosition = Vector3.zero;
		m_GrowthGaugeController.gameObject.SetActive(true);
		
		m_UserStatus = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();
		
		m_IsHarvestAnim = false;
		m_GrowthLv = 0;
		
		// activateBlock reads isPurchased from this record just below, so the lookup has to return
		// one.
		m_Seed = ServerData.instance.userGrowthData.find(blockId);
		
		// depth調整
		m_Sprite.depth += (blockId * BLOCK_SPRITE_DEPTH_MARGIN);
		if (m_SaleBlock) {
			m_SaleBlock.depth = m_Sprite.depth + SALL_BLOCK_SPRITE_DEPTH_MARGIN;
		}
		m_PlantImageSwitcher.fitDepth(m_Sprite.depth);
		m_GrowthGaugeController.fitDepth(m_Sprite.depth + GAUGE_SPRITE_DEPTH_MARGIN);
		// A purchased plot shows the block sprite; otherwise the sale overlay shows.
		activateBlock(m_Seed.isPurchased);
	}

	void Update()
	{
		// Growth depends on time, so polling each frame moves the level forward without server
		// events.
		updateStatus();
	}
	
	public void updateStatus()
	{
		if (m_Seed == null)
		{
			return;
		}
		
		if (!m_Seed.isPurchased)
		{
			return;
		}
		
		if (m_IsHarvestAnim)
		{
			return;
		}
		
		// The images are refreshed before the branches below with a gauge rate of 0, so the level
		// 0 and level 5 exits still show the current level.
		changePlantImage();
		changeGaugeImage(0);
		
		if (m_Seed.growthLv == 0)
		{
			m_EffectPlayer.stopGrowthLv5Effect();
			return;
		}
		
		if (m_Seed.growthLv == 5)
		{
			// 収穫準備中
			var pos = this.transform.localPosition + m_PlantImageSwitcher.transform.transform.localPosition + m_PlantImageSwitcher.lv5vege.current.transform.localPosition;
			m_EffectPlayer.playGrowthLv5Effect(pos);
			return;
		}
		
		// A growing plot needs an end time. Zero or negative ticks throw, which ends this frame's
		// update.
		if (m_Seed.endTime.Ticks <= 0)
		{
			throw new UnityException ("GrowthEndTime is not set");
		}
		
		// 成長途中
		var totalTime = m_Seed.endTime - m_Seed.startTime;
		// A total span of 0.1 seconds or less counts as finished, which also avoids dividing by a
		// near-zero total.
		if (totalTime.TotalSeconds <= 0.1) {
			// 終了時刻と開始時刻が異常に接近している
			m_Seed.growthLv = 5;
			changePlantImage();
			changeGaugeImage(0);
			return;
		}

		// The rate is the fraction of time used. Example: a total of 100 s with 35 s left gives a
		// rate of 0.65; that passes the 0.3 and 0.6 checks, so the level is raised to at least 3.
		// These checks only raise the level; below 0.3 it stays at the stored value.
		var rate = 1.0f - (float)(m_Seed.waitTimeSpan.TotalSeconds / totalTime.TotalSeconds);
		if (rate > 0.3f && m_Seed.growthLv < 2) {
			m_Seed.growthLv = 2;
		}
		if (rate > 0.6f && m_Seed.growthLv < 3) {
			m_Seed.growthLv = 3;
		}
		if (rate > 0.9f && m_Seed.growthLv < 4) {
			m_Seed.growthLv = 4;
		}
		if (rate >= 1.0f) {
			m_Seed.growthLv = 5;
		}
		changePlantImage();
		changeGaugeImage(rate);
	}
	
	/// <summary>
	/// DragCropObject also calls this by name through SendMessage. The house effect is stopped here
	/// and replayed by the dialog cancel paths.
	/// </summary>
	private void checkStatus()
	{
		if (m_IsHarvestAnim)
		{
			return;
		}
		m_MyScreen.houseEffect.stopEffect();
		if (!m_Seed.isPurchased)
		{
			// 未購入
			showBuyLandDialog();
			return;
		}

		if (m_Seed.growthLv == 5)
		{
			// 収穫可能
			var cardData = ServerData.instance.userCardData;
			var userData = ServerData.instance.userData;
			// When the card count equals the cap, the warning dialog shows instead of a harvest.
			if (cardData.cardNum == userData.cardCap) 
			{						
				showCardCapWarning();
				return;
			}
			requestHarvestWithFadeOut();
		}
		else if (m_Seed.growthLv == 0)
		{
			// 植えられてない
			m_MyScreen.seedSelectScreen.displayList(this);
		}
		else
		{
			// 成長中
			m_MyScreen.seedStatusDialog.displayStatus(this);
		}
	}

	private void requestHarvestWithFadeOut()
	{
		// Outside the tutorial, the colliders of every block are switched off until the fade
		// callback turns them on again, so other plots can't be tapped mid-harvest.
		if (!isTutorial) {
			m_MyScreen.farmAreaController.activateCollider(false);
		}
		StartCoroutine(requestHarvest());
	}

	private IEnumerator requestHarvest()
	{
		// The card id is read before the harvest call, and that value is what playHarvest
		// receives.
		var cardId = m_Seed.availableCardId;
		m_IsHarvestAnim = true;
		yield return StartCoroutine(WebAPI.instance.requestFarmHarvest(m_Seed.blockId, null));

		// When pushDialogDispose is set, the coroutine ends here, so the fade, the flag reset and
		// the collider re-enable below do not run.
		if (WebAPI.instance.pushDialogDispose) {
			yield break;
		}
		
		if (isTutorial) {
			yield return StartCoroutine(WebAPI.instance.requestTutorialProgressFarmB(null, null));
			if (WebAPI.instance.pushDialogDispose) {
				yield break;
			}
		}
		
		// フェード処理
		var fade = Fade.instance;
		fade.m_FadeSec = m_FadeDuration;
		fade.depth = 31.0f;
		AudioPlayer.findComponent ().stopCurrentBGMWithFade (m_FadeDuration);
		// After the fade-out, the farm screen is hidden and the harvest flag cleared. The card
		// data and footer icons are refreshed and the harvest screen plays the captured card.
		fade.startFadeOut(Color.black, Color.black, delegate
		{
			// フェード処理
			m_MyScreen.hideScreen();
			m_IsHarvestAnim = false;
			m_MyScreen.statusWindow.updateUserCardData();
			m_MyScreen.harvestScreen.playHarvest(cardId);
			m_MyScreen.footer.updateFarmIcon();
			m_MyScreen.footer.updateCharaIcon();
			if (!isTutorial) {
				m_MyScreen.farmAreaController.activateCollider(true);
			}
		}, 0f);
	}
	
	private void changePlantImage()
	{
		if (m_Seed.growthLv == m_GrowthLv)
		{
			return;
		}
		
		m_GrowthLv = m_Seed.growthLv;
		m_PlantImageSwitcher.changeImage(m_Seed.growthLv);
		// The press tween follows the shown plant image, and falls back to the block sprite when
		// the switcher reports no current image.
		m_Button.tweenTarget = m_PlantImageSwitcher.current;
		
		if (m_Button.tweenTarget == null)
		{
			m_Button.tweenTarget = m_Sprite.gameObject;
		}
		
		// When a card is assigned, that card's type picks which level-5 crop sprite the crop
		// controller shows.
		if (m_Seed.availableCardId != 0) {
			var param = FixedData.instance.cardData.findFromCardId (m_Seed.availableCardId);
			m_PlantImageSwitcher.lv5vege.changeCropImagebyId (param.type);
		}
	}
	
	public void setTutorialCollider(bool value)
	{
		// The card's type is the index into m_CropImage. That sprite needs a collider, which
		// DragCropObject adds to every crop sprite except the background.
		var param = FixedData.instance.cardData.findFromCardId (m_Seed.availableCardId);
		m_PlantImageSwitcher.lv5vege.m_CropImage [param.type].collider.enabled= value;
	}
	
	public void plant(int seedId,System.Action callBack)
	{
		StartCoroutine(requestGrowthWithPlant(seedId,callBack));
	}
	
	void changeGaugeImage(double i_Rate)
	{
		// Callers outside the time-based path pass a rate of 0.
		m_GrowthGaugeController.changeImage(m_Seed.growthLv,i_Rate);
	}
	
	private IEnumerator requestGrowthWithPlant(int seedId,System.Action callBack)
	{
		// Outside the tutorial, the callback runs before the server call. In the tutorial, it runs
		// only after a successful plant and refresh.
		if (!isTutorial) {
			callBack ();
		}
		// 植える
		yield return StartCoroutine(requestGrowth(seedId));

		if (WebAPI.instance.pushDialogDispose) {
			yield break;
		}
		
		// その他の情報を更新
		m_UserStatus.updateManureAndWater();
		m_MyScreen.statusWindow.updateUserData();
		
		// 畑の状態を更新
		m_Seed = ServerData.instance.userGrowthData.find(this.blockId);
		changePlantImage();
		
		if (isTutorial) {
			callBack ();
		}
	}
	
	public void requestUseItem()
	{
		StartCoroutine(requestUseItemImpl());
	}
	
	private IEnumerator requestUseItemImpl()
	{
		yield return StartCoroutine(WebAPI.instance.requestFarmItemGrowth(blockId, null));
		if (WebAPI.instance.pushDialogDispose) {
			yield break;
		}
		
		// The status is recomputed at once instead of waiting for the next Update.
		updateStatus();
	}
	
	private IEnumerator requestGrowth(int seedId)
	{
		var entity = FixedData.instance.seedData.findFromSeedId(seedId);
		// The card is chosen on the client from the seed's table; the growth time comes from the
		// card's rarity and cost.
		var cardId = entity.seedTableEntity.getRandomCardId();
		var startTime = TimeManager.instance.now;
		
		var cardData = FixedData.instance.cardData.findFromCardId (cardId);
		var rareData = FixedData.instance.rareData.findFromRareId (cardData.rare);
		var costBias = 1 + cardData.cost * GlobalDefine.GROWTH_TIME_COST_WEIGHT;
		// Example: growTime 600, cost 5 and a weight of 0.1 give costBias 1.5, so second is 900.
		var second = (int)(rareData.growTime * costBias);
		// DateTime ticks are 100 ns each, so 10,000,000 ticks make one second.
		var endTime = new System.DateTime (startTime.Ticks+10000000L*second);
		
		var req = new FarmGrowthAPI.Request ();
		req.card_entity_id		= cardId;
		req.card_level_cap		= FixedData.instance.cardData.findFromCardId (cardId).initialLimitLevel;
		req.cost_manure			= entity.costManure;
		req.cost_water			= entity.costWater;
		// This is measured from a fresh read of now and truncated to int, so if time has passed
		// since startTime it can come out as 899 instead of 900.
		req.growth_time			= (int)(endTime - TimeManager.instance.now).TotalSeconds;
		req.seed_entity_id 		= seedId;
		yield return StartCoroutine(WebAPI.instance.requestFarmGrowth(m_Seed.blockId, req, null));

		// The tutorial progress request is sent only if the growth request did not end in
		// pushDialogDispose.
		if (isTutorial) {
			if (WebAPI.instance.pushDialogDispose) {
				yield break;
			}
			yield return StartCoroutine(WebAPI.instance.requestTutorialProgressFarmA(null, null));
		}
	}
	
	public void restartTutorial()
	{
	}
	
	private void activateBlock(bool active)
	{
		if (m_Sprite != null) 
		{
			m_Sprite.gameObject.SetActive(active);
		}
		
		if (m_SaleBlock != null)
		{
			m_SaleBlock.gameObject.SetActive(!active);
		}
	}
	
	/// <summary>
	/// The level-5 crop position is reset first, since a drag may have moved it.
	/// </summary>
	private void showCardCapWarning(){
		//チュートリアルポップアウトでは起きないはず
		m_PlantImageSwitcher.resetPositionLv5();
		var configData = ServerData.instance.configData;
		var userData = ServerData.instance.userData;
		
		// Below limitCardSlot, Yes opens the shop. It queues showItemShop, records FARM as the
		// previous scene and runs requestShopTop during the load. At the limit, only an OK dialog
		// shows.
		if (userData.cardCap < configData.limitCardSlot) {
			// 上限まで収穫可能
			m_MyScreen.smallDialog.SetTextFromDefine("MSG_FARM_CARD_CAP_WARNING");
			EventDelegate.Set(m_MyScreen.smallDialog.buttonYesRed.onClick, delegate
		    {   
				// itemShopスクリーンへ
				m_MyScreen.smallDialog.HideDialog();
				ScreenManager.instance.methodNameList.Add("showItemShop");
				ScreenManager.instance.setPreScene (GlobalDefine.Scene.FARM, new System.Collections.Generic.List<string> ());
				ApplicationWrapper.instance.loadLevelWithFadeOut (GlobalDefine.Scene.SHOP, requestShopTop);
		        m_SEPlayer.playYes();
			});
			EventDelegate.Set(m_MyScreen.smallDialog.buttonNoRed.onClick, delegate
			{
				m_MyScreen.smallDialog.HideDialog();
				m_MyScreen.houseEffect.playEffect();
		        m_SEPlayer.playCancel();
			});
			m_MyScreen.smallDialog.ShowDialogYesNoRed();
		} else {
			// 上限に達している
			m_MyScreen.smallDialog.SetTextFromDefine("MSG_ERROR_CARD_CAP_MAX");
			EventDelegate.Set(m_MyScreen.smallDialog.buttonOk.onClick, delegate
			{
				m_MyScreen.smallDialog.HideDialog();
				m_MyScreen.houseEffect.playEffect();
		        m_SEPlayer.playCancel();
			});
			m_MyScreen.smallDialog.ShowDialogOk();
		}
	}
	
	// 未購入のブロックをタップしたときに出現する処理
	private void showBuyLandDialog()
	{
		// 所持してるはずのアイテムを得る
		var item = gameObject.GetComponent<Item0700>();
		if (item == null) {
			item = gameObject.AddComponent<Item0700>();
		}
		var itemData = item.findItemData();
		
		// 確認ダイアログを表示
		var confirm = FixedData.instance.textData.findFromDefineName("MSG_FARM_BUY_LAND").message;
		confirm = confirm.Replace("[%1]", itemData.name);
		confirm = confirm.Replace("[%2]", item.havingNum.ToString());
		// Placeholders: [%1] is the item name, [%2] the count held and [%3] the count after using
		// one. Holding 3 gives "3" and "2".
		confirm = confirm.Replace("[%3]", (item.havingNum - 1).ToString());
		m_MyScreen.commonDialog.Text = confirm;
		EventDelegate.Set(m_MyScreen.commonDialog.buttonYes.onClick, delegate 
		{
			StartCoroutine(requestBuyFarmDeed (item));
		});
		EventDelegate.Set(m_MyScreen.commonDialog.buttonNo.onClick, delegate 
		{
			m_MyScreen.houseEffect.playEffect();
			m_MyScreen.commonDialog.HideDialog();
		    m_SEPlayer.playCancel();
		});
		
		// 未所持の場合
		confirm = FixedData.instance.textData.findFromDefineName("MSG_FARM_NO_LAND_PATENT").message;
		confirm = confirm.Replace("[%1]", itemData.name);
		m_MyScreen.smallDialog.Text = confirm;
		EventDelegate.Set(m_MyScreen.smallDialog.buttonYesRed.onClick, delegate 
		{
			m_MyScreen.smallDialog.HideDialog();
			PartytrackUtil.sendEvent (PartytrackUtil.eEvent.ITEM_FROM_HOE);
			ScreenManager.instance.methodNameList.Add("showItemShop");
			ScreenManager.instance.setPreScene (GlobalDefine.Scene.FARM, new System.Collections.Generic.List<string>());
			ApplicationWrapper.instance.loadLevelWithFadeOut (GlobalDefine.Scene.SHOP, requestShopTop);
	        m_SEPlayer.playYes();
		});
		EventDelegate.Set(m_MyScreen.smallDialog.buttonNoRed.onClick, delegate 
		{
			m_MyScreen.smallDialog.HideDialog();
			m_MyScreen.houseEffect.playEffect();
		    m_SEPlayer.playCancel();
		});
		
		// Both dialogs are wired each time, but only one is shown: the yes/no purchase when the
		// item is held, otherwise the red dialog leading to the shop.
		if (item.havingNum > 0)
		{
			m_MyScreen.commonDialog.ShowDialogYesNo();
		}
		else
		{
			m_MyScreen.smallDialog.ShowDialogYesNoRed();
		}
	}
	
	public IEnumerator requestShopTop () 
	{
		// Passed to loadLevelWithFadeOut as the work to run during the scene change.
		yield return StartCoroutine (WebAPI.instance.requestShopTop (null));	
	}
	
	private IEnumerator requestBuyFarmDeed(Item0700 item)
	{
		m_SEPlayer.playYes();
		m_MyScreen.commonDialog.HideDialog();
		yield return StartCoroutine(WebAPI.instance.requestFarmItemFarmDeed(this.blockId, null));
		if (WebAPI.instance.pushDialogDispose) {
			yield break;
		}
		// After a successful deed request, the house effect replays and the block switches to its
		// purchased visuals.
		m_MyScreen.houseEffect.playEffect();
		activateBlock(true);
	}
	
	/// <summary>
	/// Gives dialogs that receive this block access to its growth record.
	/// </summary>
	public GrowthData seedStatus{
		get{
			return m_Seed;
		}
	}
}
