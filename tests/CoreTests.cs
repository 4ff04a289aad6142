/*
 * Runs the game's core classes on a real engine and checks three things. It checks how a card's
 * level and stats come from the level curve in the master data. It checks how a server call is
 * signed and how its failure maps to an error code, using a local HTTP listener. It checks that
 * the user comes back from the encrypted cache. Each test calls StartEngine, which writes a
 * one-scene table into its own temp folder and starts the engine there. Dispose shuts the engine
 * down and deletes that folder. The engine collection stops xUnit from running these tests in
 * parallel with others in the same collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game's core classes: cards from the master data, the signing and error codes of server
    /// calls, and the encrypted user cache. Each test starts the engine on a scene that holds the program's
    /// singletons, as its first scene does.
    /// </summary>
    [Collection("engine")]
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// A folder unique to each test instance, named from a GUID without hyphens. StartEngine
        /// creates it and Dispose removes it.
        /// </summary>
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The engine stops before its folder is deleted. An IOException during the delete is
            // swallowed, so cleanup cannot fail a test that passed.
            Engine.Shutdown();
            try { Directory.Delete(m_Data, true); } catch (IOException) { }
        }

        /// <summary>
        /// Writes a table with one scene, CORE, whose System object carries SaveManager, FixedData
        /// and ServerData. It then starts the engine and runs two frames before the test reads
        /// their instance properties. A second call in the same test rewrites the table and starts
        /// again over the same folder.
        /// </summary>
        void StartEngine()
        {
            string dataDir = m_Data;
            Directory.CreateDirectory(dataDir);
            string table = Path.Combine(dataDir, "scenes.json");
            File.WriteAllText(table,
                "[{\"name\":\"CORE\",\"objects\":[{\"path\":\"System\",\"components\":[\"SaveManager\",\"FixedData\",\"ServerData\"]}]}]");
            Engine.Start(dataDir, table);
            Engine.RunFrames(2);
        }

        [Fact]
        public void CardLevelAndStatusComeFromTheLevelCurve()
        {
            StartEngine();
            FixedData fixedData = FixedData.instance;
            // Takes the first card whose curve has more than five entries and whose cap is at
            // least 4. This makes indexes 3 to 5 valid and level 4 reachable.
            FixedCardData.Param param = fixedData.cardData.param.First(
                p => fixedData.levelCurveData.findParam(p.levelCurveId).totalExp.Length > 5 && p.levelCap >= 4);
            int[] totalExp = fixedData.levelCurveData.findParam(param.levelCurveId).totalExp;

            // totalExp[n] is the exp at which level n begins. c1 sits exactly on totalExp[3] and
            // is level 3, while c2 is one short and stays level 2. c3 is past level 5's threshold
            // but is cut to its cap of 4, and a capped card's bar is empty.
            var holder = new CardHolder(new[] {
                new DbCardData { card_id = "c1", card_entity_id = param.cardId, exp = totalExp[3], level_cap = 4, got_at = "2026-01-02 03:04:05" },
                new DbCardData { card_id = "c2", card_entity_id = param.cardId, exp = totalExp[3] - 1, level_cap = 4 },
                new DbCardData { card_id = "c3", card_entity_id = param.cardId, exp = totalExp[5] + 1000, level_cap = 4 },
            });
            CardData card = holder.find("c1");
            Assert.Equal(3, card.lv);
            // Level 3 is two steps above level 1, so each stat is its initial value plus
            // floor(rate × 2). For example, an hpRate of 1.5 adds 3.
            Assert.Equal(param.initialHP + (int)Math.Floor(param.hpRate * 2), card.hp);
            Assert.Equal(param.initialAtk + (int)Math.Floor(param.atkRate * 2), card.attack);
            Assert.Equal(2, holder.find("c2").lv);
            Assert.Equal(4, holder.find("c3").lv);          // capped at the card's level cap
            Assert.Equal(0f, holder.find("c3").getExpBarRate());

            // Half-way to the next level, the bar is half full; exp added to a clone leaves the card as it was.
            CardData clone = card.getClone();
            // Halfway between the thresholds of level 3 and level 4, the clone is still level 3
            // and its bar is near 0.5.
            clone.exp = (totalExp[3] + totalExp[4]) / 2;
            clone.calculateStatus();
            Assert.Equal(3, clone.lv);
            Assert.InRange(clone.getExpBarRate(), 0.45f, 0.55f);
            // The original keeps its own exp after the clone changes, so the two do not share that
            // value.
            Assert.Equal(totalExp[3], card.exp);

            // A card made from its id and level, as gacha and enemy decks make them.
            var made = new CardData(param.cardId, 4);
            // A card built at level 4 starts at exactly that level's threshold, and its hp uses
            // three steps of hpRate.
            Assert.Equal(totalExp[4], made.exp);
            Assert.Equal(param.initialHP + (int)Math.Floor(param.hpRate * 3), made.hp);
        }

        [Fact]
        public void AFailedCallIsSignedAndMappedToAnErrorCode()
        {
            StartEngine();
            SaveManager save = SaveManager.instance;
            // Pointing the API at localhost sends the request to the listener below. The user id
            // and DLC version set here are part of the signature.
            save.dnsData.host = "localhost";
            save.localUserData.userId = "user-1";
            save.versionData.dlcVersion = 5;

            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + GlobalDefine.API_PORT + "/");
            listener.Start();
            NameValueHeaders received = null;
            string path = null;
            // Serves one request on a worker thread: it drains the body, keeps the headers and
            // path, and answers 503 so the call fails with a readable status.
            Task serve = Task.Run(() => {
                HttpListenerContext ctx = listener.GetContext();
                ctx.Request.InputStream.CopyTo(Stream.Null);
                received = new NameValueHeaders(ctx.Request.Headers);
                path = ctx.Request.Url.AbsolutePath;
                ctx.Response.StatusCode = 503;
                ctx.Response.Close();
            });

            // Item id 7 goes into the path and into the signature. The request's fields are signed
            // in the order of the Request initializer.
            var api = new GameObject("API").AddComponent<ShopBuyGemAPI>();
            api.shopItemEntityId = 7;
            api.requestData = new ShopBuyGemAPI.Request { transaction_id = "t1", receipt = "r", signature = "s", count = 1, bonus = 2, price = 3 };
            RunRequest(api);
            // Waits up to five seconds for the serving task, then stops the listener so the second
            // call finds nothing at the port.
            serve.Wait(5000);
            listener.Stop();

            Assert.Equal(BaseAPI.State.FAILED, api.state);
            Assert.Equal(503, api.errorCode);
            Assert.Equal("/shop/buy/gem/7", path);
            // request_id must be a lowercase version-4 UUID: a 4 opens the third group and 8, 9, a
            // or b opens the fourth.
            Assert.Matches("^[0-9a-f]{8}-[0-9a-f]{4}-4[0-9a-f]{3}-[89ab][0-9a-f]{3}-[0-9a-f]{12}$", received["request_id"]);
            string key = (string)typeof(BaseAPI).GetField("API_SECRET_KEY", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The verifier is the SHA-512 of these colon-joined values, in lowercase hex. The
            // values are: BaseAPI's key read by reflection, request id, user id, 2, client
            // version, DLC version, the request fields, and the item id last.
            string signed = string.Join(":", key, received["request_id"], "user-1", "2", GlobalDefine.CLIENT_VERSION, "5", "t1", "r", "s", "1", "2", "3", "7");
            string expected = string.Concat(SHA512.HashData(Encoding.UTF8.GetBytes(signed)).Select(b => b.ToString("x2")));
            Assert.Equal(expected, received["verifier"]);

            // Nothing listens any more: an error text without a status number is the unknown code.
            api.reset();
            RunRequest(api);
            Assert.Equal(BaseAPI.State.FAILED, api.state);
            Assert.Equal(WebAPIErrorCode.UNKNOWN, api.errorCode);
        }

        /// <summary>
        /// Starts the request coroutine and steps the engine until the state is FAILED or SUCCESS.
        /// It stops after 600 steps at most, so a request that never ends still reaches the
        /// asserts.
        /// </summary>
        static void RunRequest(BaseAPI api)
        {
            api.StartCoroutine(api.request());
            for (int i = 0; i < 600 && api.state != BaseAPI.State.FAILED && api.state != BaseAPI.State.SUCCESS; i++)
            {
                Engine.Step();
            }
        }

        /// <summary>
        /// Copies the request headers into a case-insensitive dictionary. A lookup matches however
        /// the header was cased, and a missing header gives null instead of throwing.
        /// </summary>
        class NameValueHeaders
        {
            readonly Dictionary<string, string> m_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public NameValueHeaders(System.Collections.Specialized.NameValueCollection headers)
            {
                foreach (string k in headers.AllKeys) m_Values[k] = headers[k];
            }
            public string this[string key] { get { return m_Values.TryGetValue(key, out var v) ? v : null; } }
        }

        [Fact]
        public void TheUserComesBackFromTheEncryptedCacheWhenTheSaveFilesAreLost()
        {
            StartEngine();
            SaveManager save = SaveManager.instance;
            save.localUserData.userId = "user-1";
            save.localUserData.accessKey = "key-1";
            // After both writes, the cache file must not contain the user id as plain UTF-8 text.
            save.save();
            save.saveUserData();
            Assert.DoesNotContain("user-1", Encoding.UTF8.GetString(File.ReadAllBytes(GlobalDefine.localUserDataCachePath)));

            // With both save files deleted, the restart can only find the user in the cache.
            // loadSuccess and the rewritten save file show that it was read back.
            File.Delete(GlobalDefine.localSaveFilePath);
            File.Delete(GlobalDefine.localUserDataPath);
            StartEngine();
            save = SaveManager.instance;
            Assert.True(save.loadSuccess);
            Assert.Equal("user-1", save.localUserData.userId);
            Assert.Equal("key-1", save.localUserData.accessKey);
            Assert.True(File.Exists(GlobalDefine.localSaveFilePath));
        }
    }
}
