using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A job test's start: the server stand-in in this process on its loopback ports, and the Player
    /// (Player.Game) on a fresh data folder at the title. Tests derive from it and belong to the
    /// "engine" collection; Dispose stops the engine and the server and deletes the folder.
    /// </summary>
    [Collection("engine")]
    public abstract class Play : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
        protected Player.Game Game;

        protected Play()
        {
            GameServer.Server.Reset();
            GameServer.Server.Start();
            Game = new Player.Game(DataDir);
        }

        public virtual void Dispose()
        {
            Engine.Shutdown();
            GameServer.Server.Stop();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }

        /// <summary>One Player command (screen, tap, type, drag, wait, scene), and its answer.</summary>
        protected string Run(string command) { return Game.Run(command); }

        /// <summary>What the player sees: the active objects of the scene.</summary>
        protected string Screen() { return Game.Screen(); }

        /// <summary>Quits the Player and starts it again on the same data folder (the server keeps the account).</summary>
        protected void Restart()
        {
            Engine.Shutdown();
            Game = new Player.Game(DataDir);
        }

        /// <summary>A first start: accepts the terms and taps the title; a new account is registered and TUTORIAL opens.</summary>
        protected void StartNewAccount()
        {
            Run("tap Accept");
            Run("tap TitleTopSD.psd");
            Assert.Equal("TUTORIAL", Run("scene"));
        }

        /// <summary>
        /// An account whose tutorial is finished: registered through the title, every tutorial bit set on
        /// the server's account, the Player restarted, the title tapped: HOME opens with its top loaded.
        /// </summary>
        protected void StartFinishedAccount()
        {
            StartNewAccount();
            foreach (Tutorial.State bit in Enum.GetValues(typeof(Tutorial.State)))
                GameServer.Server.account.user.tutorial_progress |= (int)bit;
            Restart();
            Run("tap TitleTopSD.psd");
            Assert.Equal("HOME", Run("scene"));
        }
    }
}
