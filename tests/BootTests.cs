using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The engine's state is static: every test that starts it belongs to this one collection.
    [CollectionDefinition("engine", DisableParallelization = true)]
    public class EngineCollection { }

    [Collection("engine")]
    public class BootTests : IDisposable
    {
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Engine.Shutdown();
            try { Directory.Delete(m_Data, true); } catch (IOException) { }
        }

        [Fact]
        public void BootStartsThenLoadsTheTitleScene()
        {
            var game = new Player.Game(m_Data);

            Assert.Equal("TITLE", game.Run("scene"));
            // the boot scene's controller is gone with its scene, the title's controller is up
            Assert.Null(UnityEngine.Object.FindObjectOfType<BootController>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<TitleController>());
        }
    }
}
