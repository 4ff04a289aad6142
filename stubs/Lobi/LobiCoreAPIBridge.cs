// Stand-in for the Lobi SDK's account calls: sign-up and updates succeed on this device and answer status "0" to the caller's GameObject.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Kayac.Lobi.SDK
{
	public static class LobiCoreAPIBridge
	{
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName, string encryptedExId, string encryptIv)
		{
			if (LobiAccount.uid == null)
			{
				LobiAccount.uid = Guid.NewGuid().ToString("N");
			}
			LobiAccount.signedIn = true;
			LobiAccount.name = baseName;
			LobiAccount.encryptedExId = encryptedExId;
			LobiAccount.encryptIv = encryptIv;
			Answer(gameObjectName, callbackMethodName);
		}

		public static void UpdateUserName(string gameObjectName, string callbackMethodName, string userName)
		{
			LobiAccount.name = userName;
			Answer(gameObjectName, callbackMethodName);
		}

		public static void UpdateEncryptedExternalId(string gameObjectName, string callbackMethodName, string encryptedExId, string encryptIv)
		{
			LobiAccount.encryptedExId = encryptedExId;
			LobiAccount.encryptIv = encryptIv;
			Answer(gameObjectName, callbackMethodName);
		}

		static void Answer(string gameObjectName, string callbackMethodName)
		{
			var answer = new Dictionary<string, object>
			{
				{ "status_code", "0" },
				{ "result", new Dictionary<string, object> { { "uid", LobiAccount.uid }, { "name", LobiAccount.name } } },
			};
			LobiCallbackSender.Send(gameObjectName, callbackMethodName, JsonSerializer.Serialize(answer));
		}
	}
}
