// Stand-in for the Lobi SDK's native-to-game message path: answers reach the game a frame later, sent to the named GameObject's named method as a JSON string.
using System.Collections.Generic;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	/// <summary>
	/// Holds the answers of the bridge calls and sends them on the next frame, as the SDK does
	/// from its native side: GameObject.Find(name).SendMessage(method, json). An answer for an
	/// object that no longer exists is dropped.
	/// </summary>
	internal class LobiCallbackSender : MonoBehaviour
	{
		struct Pending
		{
			public string gameObjectName;
			public string method;
			public string json;
		}

		static LobiCallbackSender s_Instance;
		List<Pending> m_Pending = new List<Pending>();

		public static void Send(string gameObjectName, string method, string json)
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("LobiCallbackSender");
				Object.DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<LobiCallbackSender>();
			}
			s_Instance.m_Pending.Add(new Pending { gameObjectName = gameObjectName, method = method, json = json });
		}

		void Update()
		{
			if (m_Pending.Count == 0)
			{
				return;
			}
			List<Pending> sending = m_Pending;
			m_Pending = new List<Pending>();
			foreach (Pending p in sending)
			{
				GameObject target = GameObject.Find(p.gameObjectName);
				if (target != null)
				{
					target.SendMessage(p.method, p.json);
				}
			}
		}
	}
}
