using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A tap that the Player sends goes through NGUI's touch path to the project's button handler.
    /// </summary>
    [Collection("engine")]
    public class NguiTests : IDisposable
    {
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "ngui-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Engine.Shutdown();
            try { Directory.Delete(m_Data, true); } catch (IOException) { }
        }

        [Fact]
        public void TappingAcceptOnTheTermsDialogStoresTheAgreementAndClosesIt()
        {
            // The title scene's terms dialog, with the save data and the sound player it uses. The
            // title's server calls, which come before the dialog in the full scene, are left out.
            Directory.CreateDirectory(m_Data);
            string table = Path.Combine(m_Data, "scenes.json");
            File.WriteAllText(table, "[{\"name\":\"TITLE\",\"objects\":["
                + "{\"path\":\"System\",\"components\":[\"SaveManager\"]},"
                + "{\"path\":\"Sound\",\"components\":[\"AudioPlayer\",\"CommonSEPlayer\"]},"
                + "{\"path\":\"MainScreen/Title/TitleUsePolicyConfirmSD.psd\",\"components\":[\"TitleUsePolicyConfirmDialog\"]}]}]");
            var game = new Player.Game(m_Data, table);
            Assert.False(SaveManager.instance.localUserData.isUsePolicyAgree);
            Assert.Contains("TitleUsePolicyConfirmSD.psd", game.Screen());

            Assert.StartsWith("tapped", game.Run("tap Accept"));

            Assert.True(SaveManager.instance.localUserData.isUsePolicyAgree);
            Assert.DoesNotContain("TitleUsePolicyConfirmSD.psd", game.Screen());
        }
    }
}
