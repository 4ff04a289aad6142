/*
 * Shows or hides one area button on the battle map area screen, using the user's clear data and
 * the fixed world data. Awake caches the child components, finds the owning screen three parents
 * up, wires the button click to open stage selection and play a tap sound, then calls activate.
 * activate first hides and disables everything, and turns the area back on only when every check
 * passes; it then sets the completion icon and the animation.
 */
using UnityEngine;


public class MapAreaObject : MonoBehaviour {
	public int m_AreaId;
	
	private UIButton m_Button;
	private UISprite m_AllConditionClearIcon;
	private UILabel m_EventAreaNameLabel;
	private string m_AreaName;
	
	private BattleMapSelectArea m_MyScreen;


	void Awake(){
		m_Button = transform.GetComponentInChildren<UIButton>();
		
		m_Button.gameObject.AddComponent<UIDragScrollView>();
		
		// The child name string must match the prefab hierarchy exactly as written, or FindChild
		// returns null and GetComponent throws.
		m_AllConditionClearIcon = transform.FindChild("AllConditionCliearIcon").GetComponent<UISprite>();

		// The screen component must sit exactly three levels above this object, because every
		// check reads worldId from it.
		m_MyScreen = transform.parent.parent.parent.GetComponent<BattleMapSelectArea>();
		
		Transform _eventNameObj = transform.FindChild("AreaName/EventAreaName");
		// The event name label is optional; only areas that have this child get one, and
		// setupEventArea writes to it.
		if(_eventNameObj != null){
			m_EventAreaNameLabel = _eventNameObj.GetComponent<UILabel>();
		}


		EventDelegate.Set(m_Button.onClick, delegate(){
			this.moveToStageSelect();
			CommonSEPlayer.findComponent().playTap();
		});
		
		activate();
	}
	
	/// <summary>
	/// 有効化（非表示にしておいて、表示実行条件を特定の場合満たしたら呼ぶ）
	/// </summary>
	public void activate(){
		// Hiding first means that each early return below leaves the area invisible and
		// unclickable.
		gameObject.SetActive(false);

		m_Button.isEnabled = false;

		//エリアIDゼロはエラーなのでオフ
		if(m_AreaId == 0){
			return;
		}

		//一つ前のエリアをクリアしていないとオフ
		if(checkClear()==false){
			return;
		}
		
		//イベントなら開催中かチェックし、開催中じゃない場合はオフ
		if(m_AreaId >= 200){
			setupEventArea();

			if(checkEventOpen()==false){
				return;
			}
		}

		//リリースされている場合の表示アクションへ
		m_AllConditionClearIcon.gameObject.SetActive(checkCompletedArea());

		m_Button.isEnabled = true;
		gameObject.SetActive(true);
		
		if(animation == null){
			return;
		}else{
			// The animation plays for the latest area and for any area id of 100 or more; below
			// 100 it plays only when the area is the latest.
			if(checkLatest() == true){
				animation.enabled = true;
			}else{
				if(m_AreaId >= 100){
					animation.enabled = true;
				}else{
					animation.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// チュートリアル状態へ
	/// </summary>
	public void startTutorial(){
		gameObject.SetActive(false);
		
		m_Button.isEnabled = false;
	}

	/// <summary>
	/// イベントエリアのセットアップ
	/// </summary>
	private void setupEventArea(){
		// Only UnityException is caught and logged here; other exception types propagate to
		// activate.
		try{
			FixedBattleAreaData.Param _areaParam = calvonor.SingletonMono<FixedData>.instance.worldData.findFromWorldId(m_MyScreen.worldId).areaTableEntity.findFromAreaId(m_AreaId);

			m_AreaName = _areaParam.areaName;
			m_EventAreaNameLabel.text = m_AreaName;
		}catch(UnityException e){
			Debug.LogError(e);
		}
	}


	/// <summary>
	/// 出撃選択画面へ移動
	/// </summary>
	public void moveToStageSelect(){
		m_MyScreen.showStageSelectScreen(m_AreaId);
	}

	/// <summary>
	/// ユーザーデータを見て初プレイなのかどうか見る
	/// </summary>
	private bool checkLatest(){
		ClearHolder _holder = calvonor.SingletonMono<ServerData>.instance.userClearData;
		return _holder.checkLatestArea(m_MyScreen.worldId,m_AreaId);
	}
	
	/// <summary>
	/// イベントエリアを見て開催中なのかどうか見る
	/// </summary>
	private bool checkEventOpen(){
		if(m_MyScreen.openEventAreaIdList.Contains(m_AreaId) == true){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// ユーザーデータを見て開放をクリアしているかどうか見る
	/// </summary>
	private bool checkClear(){
		ServerData _serverData = calvonor.SingletonMono<ServerData>.instance;
		// If there is no server data, checkClear returns false and the area stays hidden.
		if(_serverData == null){
			return false;
		}
		ClearHolder _holder = _serverData.userClearData;
		ClearAreaData _areaData = _holder.findAreaData(m_MyScreen.worldId,m_AreaId);
		
		// The area counts as unlocked when a clear record exists for this area id in the current
		// world.
		if(_areaData == null){
			return false;
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// そのエリアを完全にクリアしているかを見る
	/// </summary>
	private bool checkCompletedArea(){
		ClearHolder _holder = calvonor.SingletonMono<ServerData>.instance.userClearData;
		ClearAreaData _areaData = _holder.findAreaData(m_MyScreen.worldId,m_AreaId);
		
		if(_areaData == null){
			return false;
		}
		
		FixedBattleAreaData.Param _areaParam = calvonor.SingletonMono<FixedData>.instance.worldData.findFromWorldId(m_MyScreen.worldId).areaTableEntity.findFromAreaId(m_AreaId);
		FixedBattleStageData.Sheet _stageSheet = _areaParam.stageTableEntity;
		
		// Every stage in the area's fixed table needs a record with all three achievement flags
		// set, and the first missing record or flag returns false. An empty stage list returns
		// true once the area record exists.
		foreach(FixedBattleStageData.Param _stageParam in _stageSheet.list){
			ClearStageData _stageData = _areaData.findStageData(_stageParam.stageId);

			if(_stageData == null){
				return false;
			}
			if(_stageData.isAchievedKillAll == false){
				return false;
			}
			if(_stageData.isAchievedKillKing == false){
				return false;
			}
			if(_stageData.isAchievedCapture == false){
				return false;
			}
		}
		
		return true;
	}
}
