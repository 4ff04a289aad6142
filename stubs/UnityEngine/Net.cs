// Stand-in for the Unity engine: WWW/WWWForm (real HTTP with System.Net.Http; https goes out as plain http), AssetBundle, AsyncOperation, Caching.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public partial class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Progress is only ever 0 or 1 here, while Unity reports fractions in between.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        public int priority { get; set; }
        internal static AsyncOperation Done() { return new AsyncOperation { m_IsDone = true }; }
    }

    public partial class WWWForm
    {
        readonly List<(string name, byte[] data, string fileName, string mimeType)> m_Fields = new List<(string, byte[], string, string)>();
        readonly string m_Boundary = "----UnityBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
        bool m_Multipart;



        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType = null)
        {
            m_Multipart = true;
            m_Fields.Add((fieldName, contents ?? new byte[0], fileName ?? (fieldName + ".dat"), mimeType ?? "application/octet-stream"));
        }

        // The old Hashtable form: callers iterate it as DictionaryEntry.
        public Hashtable headers
        {
            get
            {
                var h = new Hashtable();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (!m_Multipart)
                {
                    var s = string.Join("&", m_Fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.data))));
                    var b = Encoding.UTF8.GetBytes(s);
                    ms.Write(b, 0, b.Length);
                    return ms.ToArray();
                }
                void W(string t) { var b = Encoding.UTF8.GetBytes(t); ms.Write(b, 0, b.Length); }
                foreach (var f in m_Fields)
                {
                    W("--" + m_Boundary + "\r\n");
                    if (f.fileName != null)
                        W("Content-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n");
                    else
                        W("Content-Disposition: form-data; name=\"" + f.name + "\"\r\n");
                    W("Content-Type: " + f.mimeType + "\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public partial class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true, UseCookies = false }) { Timeout = TimeSpan.FromSeconds(100) };
        static readonly List<WWW> s_Pending = new List<WWW>();

        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        bool m_Disposed;
        readonly bool m_IsBundle;
        AssetBundle m_Bundle;
        Texture2D m_Texture;

        public string url { get; private set; }

        public WWW(string url) : this(url, (byte[])null, (Dictionary<string, string>)null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, ToDict(form.headers)) { }

        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }

        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDict(headers)) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
            : this(url, postData, headers, false) { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers, bool bundle)
        {
            this.url = url;
            m_IsBundle = bundle;
            lock (s_Pending) s_Pending.Add(this);
            m_Task = Run(url, postData, headers);
        }

        static Dictionary<string, string> ToDict(Hashtable h)
        {
            var d = new Dictionary<string, string>();
            if (h != null) foreach (DictionaryEntry e in h) d[Convert.ToString(e.Key)] = Convert.ToString(e.Value);
            return d;
        }

        // The stand-in has no TLS layer: an https URL goes to the same host and port as plain http.
        internal static string PlainUrl(string url)
        {
            if (url != null && url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                var u = new Uri(url);
                var b = new UriBuilder(u) { Scheme = "http", Port = u.Port };
                return b.Uri.AbsoluteUri;
            }
            return url;
        }

        async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                bool rooted = Path.IsPathRooted(url) && !url.Contains("://");
                if (rooted || url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
                {
                    var path = rooted ? url : new Uri(url.StartsWith("jar:") ? url.Substring(4) : url).LocalPath;
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                    return;
                }
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, PlainUrl(url));
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var kv in headers)
                    {
                        if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && req.Content != null)
                            req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        else if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
                            req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                if (postData != null && !req.Content.Headers.Contains("Content-Type"))
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                using (var resp = await s_Client.SendAsync(req).ConfigureAwait(false))
                {
                    m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    h["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (var kv in resp.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    foreach (var kv in resp.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    m_ResponseHeaders = h;
                    if ((int)resp.StatusCode >= 400) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                var inner = e;
                while (inner.InnerException != null) inner = inner.InnerException;
                m_Error = inner.Message;
            }
            finally
            {
                lock (s_Pending) s_Pending.Remove(this);
            }
        }

        internal static int PendingCount { get { lock (s_Pending) return s_Pending.Count; } }

        internal static void WaitPending(int milliseconds)
        {
            Task[] tasks;
            lock (s_Pending) tasks = s_Pending.Select(w => w.m_Task).ToArray();
            if (tasks.Length > 0) Task.WaitAny(tasks, milliseconds);
        }

        public bool isDone { get { return m_Disposed || m_Task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }

        public string error
        {
            get
            {
                if (m_Disposed) return "WWW was disposed";
                return isDone ? m_Error : null;
            }
        }

        public byte[] bytes { get { Block(); return m_Bytes; } }

        public string text
        {
            get
            {
                Block();
                var b = m_Bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        public Dictionary<string, string> responseHeaders { get { return isDone ? m_ResponseHeaders : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                Block();
                // The texture is made once and the same one is returned on every read, whereas
                // Unity makes a new Texture2D on each access.
                if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(m_Bytes); m_Texture.name = url; }
                return m_Texture;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                Block();
                // Any error-free, non-empty download becomes an empty bundle named after the URL,
                // whatever its bytes are; Unity reads the bundle from those bytes.
                if (m_Bundle == null && !m_Disposed && m_Error == null && m_Bytes != null && m_Bytes.Length > 0)
                    m_Bundle = new AssetBundle { name = url };
                return m_Bundle;
            }
        }

        // Unity blocks on property access before the download is done.
        void Block()
        {
            if (!m_Disposed && !m_Task.IsCompleted) m_Task.Wait(TimeSpan.FromSeconds(100));
        }

        /// <summary>
        /// Dispose only sets the flag and the request keeps running, whereas Unity's Dispose aborts
        /// the download.
        /// </summary>
        public void Dispose() { m_Disposed = true; }

        /// <summary>
        /// The version, and the crc in the next overload, are ignored and nothing is cached, so
        /// each call downloads afresh; Unity serves a cached copy of the same version and checks
        /// the crc.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, null, null, true); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, null, null, true); }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (var b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
                    sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

    }

    // A bundle downloaded here holds no real assets: each asset asked for is a blank placeholder.
    public partial class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public Object mainAsset { get { return Load(name, typeof(GameObject)); } }

        public Object Load(string name) { return Load(name, typeof(GameObject)); }

        public Object Load(string name, Type type)
        {
            if (m_Destroyed) return null;
            string key = type.FullName + ":" + name;
            if (!m_Assets.TryGetValue(key, out var o) || o == null)
                m_Assets[key] = o = Placeholders.MakeAsset(name, type);
            return o;
        }

        public T Load<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            // The asset is loaded at once and the request starts out done, whereas in Unity it can
            // finish frames later.
            return new AssetBundleRequest { m_Asset = Load(name, type), m_IsDone = true };
        }


        /// <summary>
        /// Only assets already asked for through Load come back, not everything the bundle holds as
        /// in Unity.
        /// </summary>
        public Object[] LoadAll() { return m_Assets.Values.ToArray(); }
        public Object[] LoadAll(Type type) { return m_Assets.Values.Where(type.IsInstanceOfType).ToArray(); }

        /// <summary>
        /// Always true here; Unity answers true only for assets the bundle holds.
        /// </summary>
        public bool Contains(string name) { return true; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var o in m_Assets.Values) if (o) Engine.DestroyNow(o);
            m_Assets.Clear();
            m_Destroyed = true;
        }
    }

    public partial class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public static partial class Caching
    {
        /// <summary>
        /// The cache is always ready, and CleanCache deletes nothing yet reports success; Unity's
        /// CleanCache removes cached bundles and returns false when some are in use.
        /// </summary>
        public static bool ready { get { return true; } }
        public static bool CleanCache() { return true; }
    }
}
