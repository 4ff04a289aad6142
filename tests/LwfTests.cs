using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// LWF draws nothing here; a played movie still reaches its end, so code that waits for an
	/// animation goes on; a reveal waits for its "end".
	/// </summary>
	[Collection("engine")]
	public class LwfTests
	{
		[Fact]
		public void HarvestEffectReachesItsFinishCallback()
		{
			string dir = Path.Combine(Path.GetTempPath(), "lwf-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string sceneTable = Path.Combine(dir, "scenes.json");
			File.WriteAllText(sceneTable, "[{\"name\":\"FARM\",\"objects\":[]}]");
			Engine.Start(dir, sceneTable);
			try
			{
				// What the farm screen's prefab holds: the effect player, its background effect and the LWF camera.
				var camera = new GameObject("LWFCamera0").AddComponent<Camera>();
				var player = new GameObject("EffectPlayer").AddComponent<HarvestEffectPlayer>();
				var effect = new GameObject("BackGroundEffect").AddComponent<HarvestEffectBase>();
				effect.lwfCamera = camera;
				effect.texturePath = "Farm/Harvest";
				player.m_BackGroundEffect = effect;
				Engine.RunFrames(1);

				// As FarmPlayHarvestScreen.playHarvest(cardId, finishCallBack) does.
				bool finished = false;
				player.playBackGroundEffect(2);
				effect.finishCallBack = () => finished = true;
				Assert.True(effect.isPlaying());

				// The reveal holds in its loop until the player's tap plays "end" (FarmPlayHarvestScreen.backScreen).
				Engine.RunFor(1f);
				Assert.False(finished);
				player.stopBackGroundEffect();
				Engine.RunFor(1f);

				Assert.True(finished);
				Assert.False(effect.isPlaying());
			}
			finally
			{
				Engine.Shutdown();
				try { Directory.Delete(dir, true); } catch (IOException) { }
			}
		}
	}
}
