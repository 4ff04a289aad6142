/*
 * Fetches the player's full server state with a GET on /user and rebuilds local data from it.
 * callbackSuccess, set up in Awake, first treats USER_NOT_FOUND as a handled outcome; for any
 * other code it checks the result, notifies onPostSuccess, resyncs the TimeManager clock and logs
 * a summary. restoreData then replaces every ServerData holder with a new object built from the
 * reply and copies the user's simple id and name into SaveManager. The user, item and other
 * holders that the other APIs update in place are created here.
 */
using System;
using System.Collections;
using UnityEngine;

public class UserGetAPI : BaseAPI {
	private static readonly string END_POINT =
		"/user";
	
	//============================================================
	public class Response : ResponseBase
	{
		public DbUserData          user;                        //! ユーザーデータ
		public DbCardData[]        cards;                       //! カードデータ
		public DbItemData[]        items;                       //! アイテムデータ
		public DbSeedData[]        seeds;                       //! 種データ
		public DbFarmData[]        farms;                       //! 農園データ
		public DbDeckData[]        decks;                       //! デッキデータ
		public DbClearData[]       quests_per;                  //! クエストクリア状態（恒久）
		public DbClearData[]       quests_daily;                //! クエストクリア状態（日替）
		public DbMissionData       mission_per;                 //! ミッションデータ（恒久）
		public DbMissionData       mission_daily;               //! ミッションデータ（日替）
		public DbHarvestHistoryData[] harvest_histories_per;    //! 収穫履歴（恒久）
		public DbHarvestHistoryData[] harvest_histories_daily;  //! 収穫履歴（日替）
		public DbMissionAchievementData[] mission_achieved_per;     //! ミッション達成（恒久）
		public DbMissionAchievementData[] mission_achieved_daily;   //! ミッション達成（日替）
		public DbCardBookData[]    card_books;                  //! カードブック
		public DbPresentData[]     presents;                    //! プレゼント
		public DbNoticeData[]      notices;                     //! お知らせ
		public DbNoticeEntityData[] notice_entities;             //! お知らせの元データ
	}
	
	//============================================================
	protected Action<Response> m_OnPostSuccess;
	public Action<Response> onPostSuccess{
		get{ return m_OnPostSuccess; }
		set{ m_OnPostSuccess = value; }
	}
	/// <summary>
	/// Optional handler for the USER_NOT_FOUND result; when it is null, that result still ends the
	/// call as SUCCESS without touching local data.
	/// </summary>
	protected Action m_OnUserNotFound;
	public Action onUserNotFound{
		get{ return m_OnUserNotFound; }
		set{ m_OnUserNotFound = value; }
	}
	
	
	//============================================================
	protected override void Awake()
	{
		base.Awake();
		onSuccess = callbackSuccess;
	}
	
	//============================================================
	protected override IEnumerator requestImpl()
	{
		// A GET with no body, so unlike the POST APIs there is no Request to pack; the path is
		// "/user" with no trailing slash.
		yield return StartCoroutine(requestGET(makeURL(END_POINT), requestHeader));
	}
	
	//============================================================
	private IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		
		// Checked before invalidSuccessCode, so this code never reaches that check; onPostSuccess,
		// the clock update and restoreData are all skipped.
		if(data.result == WebAPIErrorCode.USER_NOT_FOUND){
			if(onUserNotFound != null){
				onUserNotFound();
			}
			state = State.SUCCESS;	// リトライではなく、エラーダイアログを出しちゃダメ
			yield break;
		}else
		if(invalidSuccessCode(data.result)){
			yield break;
		}
		
		if(onPostSuccess != null){
			onPostSuccess(data);
		}
		
		{
			var tm = calvonor.SingletonMono<TimeManager>.instance;
			tm.now = DateTime.Parse(data.server_at);
		}
		
		// debug
		{
			// This block only builds a log summary of the reply; nothing in it changes any state.
			var log = this+" ["+data.result+"]";
			log += "\nserver_at : " + data.server_at;
			log += "\n\tsimple_id : " + data.user.simple_id;
			log += "\ncards : "+data.cards.Length;
			for(int i=0; i<data.cards.Length; ++i){
				log += "\n\t" + data.cards[i].card_id;
			}
			log += "\nitems : "+data.items.Length;
			int sr_count = 0;
			int total_count = 0;
			// total_count sums count over all seed rows, and sr_count sums it only over rows whose
			// seed_entity_id is one of the five listed; for example, a listed row with count 2 and
			// an unlisted row with count 3 log as "2 => 2 / 5".
			for(int i=0; i<data.seeds.Length; ++i){
				total_count += data.seeds[i].count; 
				switch(data.seeds[i].seed_entity_id){
				case 14005:
				case 14008:
				case 11004:
				case 13005:
				case 16004:
					sr_count += data.seeds[i].count; 
					break;
				}
			}
			log += "\nseeds : "+data.seeds.Length + " => "+sr_count+" / "+total_count;
			log += "\nfarms : "+data.farms.Length;
			log += "\nquests_per : "+data.quests_per.Length;
			log += "\nquests_daily : "+data.quests_daily.Length;
			// The mission data is a single object rather than an array, so its login_count is
			// logged instead of a length.
			log += "\nmission_per : "+data.mission_per.login_count;
			log += "\nmission_daily : "+data.mission_daily.login_count;
			log += "\nharvests_per : "+data.harvest_histories_per.Length;
			log += "\nharvests_daily : "+data.harvest_histories_daily.Length;
			log += "\nmission_achieved_per : "+data.mission_achieved_per.Length;
			log += "\nmission_achieved_daily : "+data.mission_achieved_daily.Length;
			log += "\ncard_books : "+data.card_books.Length;
			log += "\npresents : "+data.presents.Length;
			log += "\nnotices : "+data.notices.Length;
			for(int i=0; i<data.notices.Length; ++i){
				log += "\n\t" + data.notices[i].notice_id;
			}
			log += "\nnotice_entities : "+data.notice_entities.Length;
			Debug.Log(log);
		}
		
		restoreData(data);
		
		state = State.SUCCESS;
	}
	
	//============================================================
	private void restoreData(Response data)
	{
		var localData = calvonor.SingletonMono<ServerData>.instance;
		// Built first because getMaxLv below reads this holder to fill achievementData.charaMaxLv.
		localData.userCardBookData = new CardBookHolder(data.card_books);
		localData.userCardData     = new CardHolder(data.cards);
		// quests_per is used twice: it also feeds AchievementData below, just as quests_daily
		// feeds DailyAchievementData.
		localData.userClearData    = new ClearHolder(data.quests_per);
		localData.userData         = new UserData(data.user);
		localData.userDeckData     = new DeckHolder(data.decks);
		localData.userGrowthData   = new GrowthHolder(data.farms);
		localData.userItemData     = new ItemHolder(data.items);
		localData.userSeedData     = new SeedHolder(data.seeds);
		localData.achievementData  = new AchievementData(
			data.mission_per,
			data.harvest_histories_per,
			data.quests_per);
		localData.dailyAchievementData = new DailyAchievementData(
			data.mission_daily,
			data.harvest_histories_daily,
			data.quests_daily);
		// Must run after both userCardBookData and achievementData are assigned, since it reads
		// the first and writes into the second.
		int max_lv = localData.userCardBookData.getMaxLv();
		localData.achievementData.charaMaxLv = max_lv;
		localData.missionClearData = new MissionClearData(
			data.mission_achieved_per);
		localData.dailyMissionClearData = new DailyMissionClearData(
			data.mission_achieved_daily);
		localData.presentBox = new PresentBox(data.presents);
		localData.noticeData = new NoticeHolder(data.notice_entities, data.notices);
		
		// Only simple_id and name from the user row are copied into SaveManager's localUserData,
		// which is then saved through both save methods.
		var saveData = calvonor.SingletonMono<SaveManager>.instance;
		saveData.localUserData.simpleId = data.user.simple_id;
		saveData.localUserData.userName = data.user.name;
		saveData.save();
		saveData.saveUserData();
	}
}
