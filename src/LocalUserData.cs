/*
 * Holds the locally stored account identity and policy-agreement flag, with two static loaders:
 * one unpacks MessagePack bytes from the local user data path, the other reads the cache path,
 * decrypts it with the configured key and maps the UTF-8 JSON text.
 */
using UnityEngine;

public class LocalUserData
{
	public string userId;
	public string accessKey;
    public string userName;
	public string simpleId;
    public string lobiExId;
    public string lobiIv;
	public bool isUsePolicyAgree;

    public LocalUserData()
    {
        this.isUsePolicyAgree = false;
    }

	public static LocalUserData load()
	{
        MsgPack.ObjectPacker p = new MsgPack.ObjectPacker();
        byte[] bytes = System.IO.File.ReadAllBytes( GlobalDefine.localUserDataPath );
        return p.Unpack<LocalUserData> (bytes);
	}

    public static LocalUserData loadJson()
    {
        byte[] bytes = System.IO.File.ReadAllBytes( GlobalDefine.localUserDataCachePath );
        byte[] decBytes = calvonor.CryptUtil.deCrypt (bytes, GlobalDefine.ENCRYPT_KEY);
        string json = System.Text.Encoding.UTF8.GetString (decBytes);
        return LitJson.JsonMapper.ToObject<LocalUserData>(json);
    }
}
