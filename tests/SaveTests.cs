using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The save file through SaveManager, packed with msgpack: what a restart reads back, and the
    /// carry-over of an older version's files. The engine runs an empty scene; SaveManager starts
    /// as the singleton the game's code makes on first use.
    /// </summary>
    [Collection("engine")]
    public class SaveTests : IDisposable
    {
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Engine.Shutdown();
            try { Directory.Delete(m_Data, true); } catch (IOException) { }
        }

        /// <summary>Starts (or restarts) the game on the same data folder and lets SaveManager load.</summary>
        SaveManager Restart()
        {
            Directory.CreateDirectory(m_Data);
            string table = Path.Combine(m_Data, "scenes.json");
            File.WriteAllText(table, "[{\"name\":\"EMPTY\",\"objects\":[]}]");
            Engine.Start(m_Data, table);
            SaveManager save = SaveManager.instance;
            Engine.RunFrames(2);
            return save;
        }

        [Fact]
        public void APendingPurchaseReceiptAndQuestProgressSurviveARestart()
        {
            SaveManager save = Restart();
            Assert.True(save.loadSuccess);
            save.transactionData.add("order-1", "gem_100", "{\"orderId\":\"order-1\"}", "sig-1");
            save.questPlayData.lastPlayAreaId = 4;
            save.questPlayData.newAreaIdList.Add(5);
            save.notificationSettingsData.isNotificationsEnabled = false;
            save.save();

            save = Restart();
            Assert.True(save.loadSuccess);
            Assert.Equal("gem_100", save.transactionData.dict["order-1"]);
            Assert.Equal("{\"orderId\":\"order-1\"}", save.transactionData.receipt["order-1"].receipt);
            Assert.Equal("sig-1", save.transactionData.receipt["order-1"].signature);
            Assert.Equal(4, save.questPlayData.lastPlayAreaId);
            Assert.Equal(new[] { 5 }, save.questPlayData.newAreaIdList);
            Assert.False(save.notificationSettingsData.isNotificationsEnabled);
            // A part never changed still has its defaults.
            Assert.Equal(0.7f, save.soundSettingsData.seVolume);
        }

        [Fact]
        public void AnOlderVersionsSettingsFileAndUserDataAreCarriedIntoTheSaveFile()
        {
            // The older version kept settings in the settings file and the user in the msgpack user file.
            SaveManager save = Restart();
            save.localUserData.userId = "user-7";
            save.saveUserDataForMsgPack();
            SaveData old = new SaveData();
            old.soundSettingsData = new SoundSettingsData();
            old.soundSettingsData.bgmVolume = 0.1f;
            old.notificationSettingsData = new NotificationSettingsData();
            old.notificationSettingsData.isNotificationsEnabled = false;
            File.WriteAllBytes(GlobalDefine.localDataFilePath, new MsgPack.ObjectPacker().Pack(old));
            File.Delete(GlobalDefine.localSaveFilePath);

            save = Restart();
            Assert.True(save.loadSuccess);
            Assert.Equal("user-7", save.localUserData.userId);
            Assert.Equal(0.1f, save.soundSettingsData.bgmVolume);
            Assert.False(save.notificationSettingsData.isNotificationsEnabled);
            Assert.NotNull(save.questPlayData);          // missing in the older file: defaults

            // Written once in the current format, the next start reads the save file alone.
            File.Delete(GlobalDefine.localDataFilePath);
            File.Delete(GlobalDefine.localUserDataPath);
            save = Restart();
            Assert.Equal("user-7", save.localUserData.userId);
            Assert.Equal(0.1f, save.soundSettingsData.bgmVolume);
        }
    }
}
