// Stand-in for the game's server: a small HTTP/1.1 server on 127.0.0.1 (API port 60100, DLC port 60190), msgpack bodies by field name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MessagePack;
using MessagePack.Resolvers;

namespace GameServer
{
    /// <summary>One HTTP request as the handlers see it.</summary>
    public class Call
    {
        public string verb;
        public string[] path;                      // the path split at "/", empty parts dropped
        public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] postData;                    // the multipart field "postData" (msgpack of the Request)
        public DateTime now;

        public int Int(int index) { int n; return path.Length > index && int.TryParse(path[index], out n) ? n : 0; }
        public string Str(int index) { return path.Length > index ? path[index] : null; }
        public T Body<T>() where T : class { return postData == null ? null : (T)Server.FromMsgPack(postData, typeof(T)); }
    }

    /// <summary>Start()/Stop() run the server stand-in in-process on the loopback ports.</summary>
    public static partial class Server
    {
        public const int API_PORT = 60100;
        public const int DLC_PORT = 60190;

        static TcpListener s_Api, s_Dlc;
        static CancellationTokenSource s_Stop;
        static readonly object s_Lock = new object();

        /// <summary>The one player's account (null before registration).</summary>
        public static Account account;
        public static Random random = new Random();

        public static bool IsRunning { get { return s_Api != null; } }

        public static void Start()
        {
            if (s_Api != null) return;
            s_Stop = new CancellationTokenSource();
            s_Api = new TcpListener(IPAddress.Loopback, API_PORT);
            s_Dlc = new TcpListener(IPAddress.Loopback, DLC_PORT);
            s_Api.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            s_Dlc.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            s_Api.Start();
            s_Dlc.Start();
            var token = s_Stop.Token;
            var api = s_Api; var dlc = s_Dlc;
            Task.Run(() => AcceptLoop(api, false, token));
            Task.Run(() => AcceptLoop(dlc, true, token));
        }

        public static void Stop()
        {
            if (s_Api == null) return;
            s_Stop.Cancel();
            s_Api.Stop();
            s_Dlc.Stop();
            s_Api = null;
            s_Dlc = null;
        }

        /// <summary>Forgets the account and every setting a test may have changed.</summary>
        public static void Reset()
        {
            lock (s_Lock) { account = null; ClockOffset = TimeSpan.Zero; DlcFiles = new string[0]; }
        }

        static async Task AcceptLoop(TcpListener listener, bool dlc, CancellationToken token)
        {
            while (!token.IsCancellationRequested) {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(token); }
                catch { return; }
                _ = Task.Run(() => Serve(client, dlc));
            }
        }

        // ---- HTTP ----
        static void Serve(TcpClient client, bool dlc)
        {
            using (client) {
                try {
                    var stream = client.GetStream();
                    {
                        var call = ReadRequest(stream, out byte[] body);
                        if (call == null) return;
                        int status; string type; byte[] answer;
                        if (dlc && call.Str(0) == "banner") { status = 200; type = "image/png"; answer = Encoding.ASCII.GetBytes("banner " + call.Str(1)); }   // a banner's image (no art here)
                        else if (dlc && call.Str(0) == "dlc" && DlcFiles.Contains(call.Str(1) + "/" + call.Str(2))) { status = 200; type = "application/octet-stream"; answer = Encoding.ASCII.GetBytes("bundle " + call.Str(2)); }   // a listed content file (no art here)
                        else if (dlc) { status = 404; type = "text/plain"; answer = Encoding.UTF8.GetBytes("404 Not Found"); }
                        else Handle(call, body, out status, out type, out answer);
                        string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Error";
                        var head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n";
                        var bytes = Encoding.ASCII.GetBytes(head);
                        stream.Write(bytes, 0, bytes.Length);
                        stream.Write(answer, 0, answer.Length);
                        stream.Flush();
                    }
                } catch (IOException) { } catch (SocketException) { } catch (ObjectDisposedException) { }
            }
        }

        static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            while (true) {
                int b = s.ReadByte();
                if (b < 0) return sb.Length == 0 ? null : sb.ToString();
                if (b == '\n') return sb.ToString().TrimEnd('\r');
                sb.Append((char)b);
            }
        }

        static void ReadExactly(Stream s, byte[] buf, int count)
        {
            int got = 0;
            while (got < count) {
                int n = s.Read(buf, got, count - got);
                if (n <= 0) throw new IOException("closed");
                got += n;
            }
        }

        static Call ReadRequest(NetworkStream stream, out byte[] body)
        {
            body = new byte[0];
            var line = ReadLine(stream);
            if (string.IsNullOrEmpty(line)) return null;
            var parts = line.Split(' ');
            var call = new Call { verb = parts[0].ToUpperInvariant(), now = Now() };
            var target = parts.Length > 1 ? parts[1] : "/";
            int q = target.IndexOf('?');
            if (q >= 0) target = target.Substring(0, q);
            if (target.StartsWith("http://") || target.StartsWith("https://")) target = new Uri(target).AbsolutePath;
            call.path = target.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            string h;
            while (!string.IsNullOrEmpty(h = ReadLine(stream))) {
                int c = h.IndexOf(':');
                if (c > 0) call.headers[h.Substring(0, c).Trim()] = h.Substring(c + 1).Trim();
            }
            string v;
            if (call.headers.TryGetValue("Expect", out v) && v.Equals("100-continue", StringComparison.OrdinalIgnoreCase)) {
                var cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(cont, 0, cont.Length);
            }
            if (call.headers.TryGetValue("Content-Length", out v)) {
                body = new byte[int.Parse(v)];
                ReadExactly(stream, body, body.Length);
            } else if (call.headers.TryGetValue("Transfer-Encoding", out v) && v.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0) {
                var ms = new MemoryStream();
                while (true) {
                    int size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16);
                    if (size == 0) { while (!string.IsNullOrEmpty(ReadLine(stream))) { } break; }
                    var chunk = new byte[size];
                    ReadExactly(stream, chunk, size);
                    ms.Write(chunk, 0, size);
                    ReadLine(stream);
                }
                body = ms.ToArray();
            }
            call.postData = body.Length == 0 ? null : FormField(call.headers, body, "postData");
            return call;
        }

        /// <summary>The named field of a multipart/form-data body; any other body is taken whole.</summary>
        static byte[] FormField(Dictionary<string, string> headers, byte[] body, string name)
        {
            string type;
            headers.TryGetValue("Content-Type", out type);
            int b = type == null ? -1 : type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0) return body;
            var boundary = type.Substring(b + 9).Split(';')[0].Trim().Trim('"');
            var delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int pos = IndexOf(body, delimiter, 0);
            while (pos >= 0) {
                int start = pos + delimiter.Length;
                int next = IndexOf(body, delimiter, start);
                if (next < 0) break;
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (headEnd > 0 && headEnd < next) {
                    var partHead = Encoding.UTF8.GetString(body, start, headEnd - start);
                    if (partHead.Contains("name=\"" + name + "\"") || partHead.Contains("name=" + name + ";") || partHead.EndsWith("name=" + name)) {
                        int dataStart = headEnd + 4;
                        int dataEnd = next - 2;                 // the CRLF before the next delimiter
                        if (dataEnd < dataStart) dataEnd = dataStart;
                        var data = new byte[dataEnd - dataStart];
                        Array.Copy(body, dataStart, data, 0, data.Length);
                        return data;
                    }
                }
                pos = next;
            }
            return null;
        }

        static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = from; i <= hay.Length - needle.Length; i++) {
                int j = 0;
                while (j < needle.Length && hay[i + j] == needle[j]) j++;
                if (j == needle.Length) return i;
            }
            return -1;
        }

        /// <summary>Added to the machine's clock: a test may move the server's time on, as the game's clock moves on while waiting. It is the Lobi stand-in's offset, so that one clock moves both.</summary>
        public static TimeSpan ClockOffset { get { return Kayac.Lobi.SDK.LobiRankingAPIBridge.ClockOffset; } set { Kayac.Lobi.SDK.LobiRankingAPIBridge.ClockOffset = value; } }

        public static DateTime Now()
        {
            var t = DateTime.Now + ClockOffset;
            return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, DateTimeKind.Unspecified);
        }

        // ---- dispatch ----
        static void Handle(Call call, byte[] body, out int status, out string type, out byte[] answer)
        {
            status = 200; type = "application/x-msgpack";
            BaseAPI.ResponseBase res;
            try {
                lock (s_Lock) { res = Route(call); }
            } catch (Exception e) {
                Console.Error.WriteLine("GameServer: " + call.verb + " /" + string.Join("/", call.path) + " : " + e);
                res = Fail(WebAPIErrorCode.UNKNOWN, call);
            }
            if (res == null) { status = 404; type = "text/plain"; answer = Encoding.UTF8.GetBytes("404 Not Found"); return; }
            if (res.server_at == null) res.server_at = Account.Fmt(call.now);
            if (res.message == null) res.message = string.Empty;
            FillArrays(res);
            answer = MessagePackSerializer.Serialize(res.GetType(), res, ContractlessStandardResolver.Options);
        }

        public static BaseAPI.ResponseBase Fail(int code, Call call)
        {
            return new BaseAPI.ResponseBase { result = code, server_at = Account.Fmt(call.now), message = string.Empty };
        }

        /// <summary>Arrays left null go out empty: the client reads their Length.</summary>
        static void FillArrays(object o)
        {
            foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                if (f.FieldType.IsArray && f.GetValue(o) == null) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
        }

        // ---- msgpack to the client's Request classes, by public field name ----
        public static object FromMsgPack(byte[] bytes, Type type)
        {
            var raw = MessagePackSerializer.Deserialize<object>(bytes, ContractlessStandardResolver.Options);
            return ToType(raw, type);
        }

        static object ToType(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(object)) return v;
            if (t == typeof(string)) return v is byte[] bs ? Encoding.UTF8.GetString(bs) : System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            if (t.IsEnum) return Enum.ToObject(t, System.Convert.ToInt64(v));
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
            if (t.IsArray) {
                var src = (v as IList) ?? new object[0];
                var arr = Array.CreateInstance(t.GetElementType(), src.Count);
                for (int i = 0; i < src.Count; i++) arr.SetValue(ToType(src[i], t.GetElementType()), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (v as IList) ?? new object[0]) list.Add(ToType(e, t.GetGenericArguments()[0]));
                return list;
            }
            var map = v as IDictionary;
            if (map == null) return null;
            object o = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            foreach (DictionaryEntry e in map) {
                var f = t.GetField(System.Convert.ToString(e.Key), BindingFlags.Public | BindingFlags.Instance);
                if (f != null) f.SetValue(o, ToType(e.Value, f.FieldType));
            }
            return o;
        }
    }
}
