/*
 * Keeps local save state in one SaveDataEntity of nine parts and writes it to disk as a single
 * MsgPack blob. Start picks the source of that state in order: the combined save file, then an
 * older settings file plus a separate MsgPack user file, then an encrypted JSON copy of the user
 * data, and finally defaults. The typed properties read and write straight through to the entity,
 * so changes stay in memory until save or saveUserData is called.
 */
using UnityEngine;
using System.IO;
using MsgPack;
using LitJson;
using System.Text;
using calvonor;

public class SaveManager : calvonor.SingletonMono<SaveManager>
{
	/// <summary>
	/// Packed and unpacked as one MsgPack object; its field is named notificationsData while the
	/// matching property is notificationSettingsData.
	/// </summary>
	public class SaveDataEntity
	{
		public SoundSettingsData soundSettingsData;
		public LocalUserData localUserData;
		public CharaListSettingsData charaListSettingsData;
		public VersionData versionData;
		public QuestPlayData questPlayData;
		public TransactionData transactionData;
		public DnsData dnsData;
		public GraphicSettingsData graphicSettingsData;
		public NotificationSettingsData notificationsData;
	}

	/// <summary>
	/// Set in initializeSingleton; every property below dereferences it, so they throw if used
	/// before that has run.
	/// </summary>
	SaveDataEntity m_SaveEntity;
	bool m_LoadSuccess;

	public bool loadSuccess
	{
		get
		{
			return m_LoadSuccess;
		}
	}

	public SoundSettingsData soundSettingsData
	{
		get
		{
			return m_SaveEntity.soundSettingsData;
		}
		set
		{
			m_SaveEntity.soundSettingsData = value;
		}
	}

	public LocalUserData localUserData
	{
		get
		{
			return m_SaveEntity.localUserData;
		}
		set
		{
			m_SaveEntity.localUserData = value;
		}
	}

	public CharaListSettingsData charaListSettingsData
	{
		get
		{
			return m_SaveEntity.charaListSettingsData;
		}
		set
		{
			m_SaveEntity.charaListSettingsData = value;
		}
	}

	public VersionData versionData
	{
		get
		{
			return m_SaveEntity.versionData;
		}
		set
		{
			m_SaveEntity.versionData = value;
		}
	}

	public QuestPlayData questPlayData
	{
		get
		{
			return m_SaveEntity.questPlayData;
		}
		set
		{
			m_SaveEntity.questPlayData = value;
		}
	}

	public TransactionData transactionData
	{
		get
		{
			return m_SaveEntity.transactionData;
		}
		set
		{
			m_SaveEntity.transactionData = value;
		}
	}

	public DnsData dnsData
	{
		get
		{
			return m_SaveEntity.dnsData;
		}
		set
		{
			m_SaveEntity.dnsData = value;
		}
	}

	public GraphicSettingsData graphicSettingsData
	{
		get
		{
			return m_SaveEntity.graphicSettingsData;
		}
		set
		{
			m_SaveEntity.graphicSettingsData = value;
		}
	}

	public NotificationSettingsData notificationSettingsData
	{
		get
		{
			return m_SaveEntity.notificationsData;
		}
		set
		{
			m_SaveEntity.notificationsData = value;
		}
	}

	protected override void initializeSingleton()
	{
		m_LoadSuccess = false;
		// Starts empty: all nine parts stay null until Start loads or creates them.
		m_SaveEntity = new SaveDataEntity();
	}

	void Start()
	{
		if (File.Exists(GlobalDefine.localSaveFilePath))
		{
			// When the combined file loads, its retry result alone decides the outcome and the
			// fallbacks below are skipped.
			m_LoadSuccess = CommonUtil.retry(load, null, GlobalDefine.AUTO_RETRY_COUNT);
		}
		if (loadSuccess)
		{
			return;
		}

		// Fallback path: settings come from the older file or from defaults, then user data is
		// looked for separately below.
		if (File.Exists(GlobalDefine.localDataFilePath))
		{
			CommonUtil.retry(loadOldData, createInitialSettingsData, GlobalDefine.AUTO_RETRY_COUNT);
		}
		else
		{
			createInitialSettingsData();
		}

		if (File.Exists(GlobalDefine.localUserDataPath))
		{
			m_LoadSuccess = CommonUtil.retry(loadUserData, null, GlobalDefine.AUTO_RETRY_COUNT);
		}
		// m_LoadSuccess was false on reaching this point, so true here means the MsgPack user data
		// loaded. save then merges it with the settings into the combined file, which the next
		// launch reads first.
		if (m_LoadSuccess)
		{
			save();
			return;
		}

		if (File.Exists(GlobalDefine.localUserDataCachePath))
		{
			m_LoadSuccess = CommonUtil.retry(loadJsonUserData, null, GlobalDefine.AUTO_RETRY_COUNT);
		}
		else
		{
			// preファンイベントが未遂なので大幅変更でREBERTHさせます
			m_LoadSuccess = true;
			// createInitialData also calls createInitialSettingsData, so any settings loaded from
			// the older file above are replaced by defaults here.
			createInitialData();
		}
		if (loadSuccess)
		{
			save();
			return;
		}

		// Every source failed: the state is reset to defaults, loadSuccess stays false, and
		// nothing is saved, so the files on disk are left as they were.
		createInitialData();
		m_LoadSuccess = false; //失敗してるのでfalseにする
	}

	public void createInitialData()
	{
		createInitialUserData();
		createInitialSettingsData();
		Debug.Log("Init New Ver SaveData");
	}

	public void createInitialUserData()
	{
		localUserData = new LocalUserData();
		Debug.Log("Init UserData");
	}

	public void createInitialSettingsData()
	{
		soundSettingsData = new SoundSettingsData();
		charaListSettingsData = new CharaListSettingsData();
		versionData = new VersionData();
		questPlayData = new QuestPlayData();
		transactionData = new TransactionData();
		dnsData = new DnsData();
		graphicSettingsData = new GraphicSettingsData();
		notificationSettingsData = new NotificationSettingsData();
		Debug.Log("Init SettingsData");
	}

	public void setTutorialSetting()
	{
		// Only the character list and quest play parts are reset; the other parts and the user
		// data are kept.
		charaListSettingsData = new CharaListSettingsData();
		questPlayData = new QuestPlayData();
	}

	public void save()
	{
		ObjectPacker packer = new ObjectPacker();
		byte[] data = packer.Pack(m_SaveEntity);
		// Overwrites the combined save file with all nine parts.
		File.WriteAllBytes(GlobalDefine.localSaveFilePath, data);
	}

	public void saveUserData()
	{
		// Writes only localUserData, to both the MsgPack user file and the encrypted JSON cache,
		// which are the sources Start tries after the combined file.
		saveUserDataForMsgPack();
		saveUserDataForJson();
	}
	public void saveUserDataForMsgPack()
	{
		ObjectPacker packer = new ObjectPacker();
		byte[] data = packer.Pack(localUserData);
		File.WriteAllBytes(GlobalDefine.localUserDataPath, data);
	}

	public void saveUserDataForJson()
	{
		string addingLocalUserDataJson = JsonMapper.ToJson(localUserData);
		byte[] addingLocalUserDataByteArray = Encoding.UTF8.GetBytes(addingLocalUserDataJson);
		byte[] encryptAddingLocalUserDataByteArray = CryptUtil.enCrypt(addingLocalUserDataByteArray, GlobalDefine.ENCRYPT_KEY);
		File.WriteAllBytes(GlobalDefine.localUserDataCachePath, encryptAddingLocalUserDataByteArray);
	}

	public void loadUserData()
	{
		// Start only calls this when localUserDataPath exists; any exception from
		// LocalUserData.load propagates to the caller.
		localUserData = LocalUserData.load();
		Debug.Log("-----Load Msg UserData-------");
	}

	public void loadJsonUserData()
	{
		localUserData = LocalUserData.loadJson();
		Debug.Log("-----Load Json UserData-------");
	}

	public void load()
	{
		ObjectPacker packer = new ObjectPacker();
		byte[] data = File.ReadAllBytes(GlobalDefine.localSaveFilePath);
		// Unpack finishes before any part is assigned, so a read or unpack exception leaves the
		// current state untouched.
		SaveDataEntity saveEntity = packer.Unpack<SaveDataEntity>(data);
		soundSettingsData = saveEntity.soundSettingsData;
		localUserData = saveEntity.localUserData;
		charaListSettingsData = saveEntity.charaListSettingsData;
		versionData = saveEntity.versionData;
		questPlayData = saveEntity.questPlayData;
		transactionData = saveEntity.transactionData;
		dnsData = saveEntity.dnsData;
		graphicSettingsData = saveEntity.graphicSettingsData;
		notificationSettingsData = saveEntity.notificationsData;
		// Parts missing from the file come back null and are replaced with defaults, so after this
		// returns all nine parts are non-null.
		if (soundSettingsData == null)
		{
			soundSettingsData = new SoundSettingsData();
		}
		if (localUserData == null)
		{
			localUserData = new LocalUserData();
		}
		if (charaListSettingsData == null)
		{
			charaListSettingsData = new CharaListSettingsData();
		}
		if (versionData == null)
		{
			versionData = new VersionData();
		}
		if (questPlayData == null)
		{
			questPlayData = new QuestPlayData();
		}
		if (transactionData == null)
		{
			transactionData = new TransactionData();
		}
		if (dnsData == null)
		{
			dnsData = new DnsData();
		}
		if (graphicSettingsData == null)
		{
			graphicSettingsData = new GraphicSettingsData();
		}
		if (notificationSettingsData == null)
		{
			notificationSettingsData = new NotificationSettingsData();
		}
		Debug.Log("-----Load New Ver SaveData--------");
	}

	// preファンイベントの残骸
	public void loadOldData()
	{
		// The SaveData format supplies only the eight settings parts; localUserData is left as it
		// was for Start to load separately.
		ObjectPacker packer = new ObjectPacker();
		byte[] data = File.ReadAllBytes(GlobalDefine.localDataFilePath);
		SaveData saveEntity = packer.Unpack<SaveData>(data);
		soundSettingsData = saveEntity.soundSettingsData;
		charaListSettingsData = saveEntity.charaListSettingsData;
		versionData = saveEntity.versionData;
		questPlayData = saveEntity.questPlayData;
		transactionData = saveEntity.transactionData;
		dnsData = saveEntity.dnsData;
		graphicSettingsData = saveEntity.graphicSettingsData;
		notificationSettingsData = saveEntity.notificationSettingsData;
		if (soundSettingsData == null)
		{
			soundSettingsData = new SoundSettingsData();
		}
		if (charaListSettingsData == null)
		{
			charaListSettingsData = new CharaListSettingsData();
		}
		if (versionData == null)
		{
			versionData = new VersionData();
		}
		if (questPlayData == null)
		{
			questPlayData = new QuestPlayData();
		}
		if (transactionData == null)
		{
			transactionData = new TransactionData();
		}
		if (dnsData == null)
		{
			dnsData = new DnsData();
		}
		if (graphicSettingsData == null)
		{
			graphicSettingsData = new GraphicSettingsData();
		}
		if (notificationSettingsData == null)
		{
			notificationSettingsData = new NotificationSettingsData();
		}
		Debug.Log("------Load Old Ver SettingsData--------");
	}

	//テスト用のデータを作成する
	public void createDebugData()
	{
		// dlcVersion is kept across the reset because createInitialData replaces versionData with
		// a new one whose dlcVersion is 0; if versionData was null, the kept value is 0.
		int dlcVersion = 0;
		if (versionData != null)
		{
			dlcVersion = versionData.dlcVersion;
		}
		createInitialData();
		createInitialUserData();
		// Nothing is written to disk here; the debug state persists only once save or saveUserData
		// is called.
		localUserData.isUsePolicyAgree = false;
		versionData.dlcVersion = dlcVersion;
	}
}
