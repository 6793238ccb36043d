// Stand-in for Unity's UnityWebRequest, DownloadHandlerBuffer and WWW: file:// and the APK's jar:file://
// are read directly; http(s) goes to the folder Engine.WebRoot holds for the host (a query string is
// ignored; Engine.WebBytesPerSecond, when set, paces it), else through HttpClient. Offline, a request to a web host fails as Unity's does when no host resolves.
// As in Unity, a file the host's folder lacks answers 404, which is no isError: it sets responseCode, error and the body.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest : IDisposable
    {
        public string url;
        public DownloadHandler downloadHandler;
        Fetch fetch;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() }; }
        /// <summary>
        /// No download handler is created, so downloadHandler stays null and the bytes are never
        /// handed over; Unity's GetAssetBundle attaches an asset-bundle handler.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri); }

        public AsyncOperation Send()
        {
            fetch = new Fetch(url);
            return fetch.operation;
        }
        /// <summary>
        /// downloadHandler.data is filled only when isDone, or a property that reads it, is queried
        /// after the task ends; in Unity the data is there once the request finishes, read or not.
        /// </summary>
        public bool isDone { get { return fetch != null && fetch.Done(this); } }
        public float downloadProgress { get { return fetch == null ? 0f : fetch.progress; } }
        public bool isError { get { return isDone && fetch.error != null && fetch.responseCode < 400; } }
        public string error { get { return isDone ? fetch.error : null; } }
        public long responseCode { get { return isDone ? fetch.responseCode : -1; } }
        public void Abort() { if (fetch != null) fetch.cancelled = true; }
        public void Dispose() { Abort(); }

        /// <summary>A download in the background; its result is handed over on the main thread.</summary>
        internal class Fetch
        {
            internal readonly AsyncOperation operation = new AsyncOperation();
            internal volatile float progress;
            internal volatile bool cancelled;
            internal string error;
            internal byte[] bytes;
            internal long responseCode;
            readonly Task task;

            bool handed;

            internal Fetch(string url)
            {
                if (Engine.Offline && !url.Contains("file://")) { error = "Cannot resolve destination host"; task = Task.CompletedTask; }
                else task = Task.Run(() => Read(url));
                // A coroutine that yields Send() waits on the operation alone.
                task.ContinueWith(t => { operation.progress = 1f; operation.isDone = true; });
            }

            internal bool Done(UnityWebRequest owner)
            {
                if (!task.IsCompleted) return false;
                if (!handed)
                {
                    handed = true;
                    if (owner != null && owner.downloadHandler != null) owner.downloadHandler.data = bytes;
                }
                return true;
            }

            void Read(string url)
            {
                try
                {
                    string file = LocalFile(url);
                    if (file == null) { bytes = new HttpClient().GetByteArrayAsync(url).Result; progress = 1f; return; }
                    bool web = !url.Contains("file://");
                    if (!File.Exists(file))
                    {
                        error = "HTTP/1.1 404 Not Found";
                        if (web) { responseCode = 404; bytes = System.Text.Encoding.UTF8.GetBytes("Not Found"); }
                        return;
                    }
                    // Engine.WebBytesPerSecond paces what a web host serves, as a real connection would.
                    int rate = web ? Engine.WebBytesPerSecond : 0;
                    int chunk = rate > 0 ? Math.Max(1, rate / 50) : 4096;
                    using (FileStream stream = File.OpenRead(file))
                    {
                        var buffer = new byte[stream.Length];
                        int read = 0;
                        while (read < buffer.Length && !cancelled)
                        {
                            read += stream.Read(buffer, read, Math.Min(chunk, buffer.Length - read));
                            progress = (float)read / buffer.Length;
                            if (rate > 0) System.Threading.Thread.Sleep(20);
                        }
                        if (cancelled) { error = "Request aborted"; return; }
                        bytes = buffer;
                        if (web) responseCode = 200;
                        progress = 1f;
                    }
                }
                catch (Exception e) { error = e.InnerException != null ? e.InnerException.Message : e.Message; }
            }

            static string LocalFile(string url)
            {
                if (url.StartsWith("jar:file://")) return Engine.PackagePath(url);
                if (url.StartsWith("file://")) return url.Substring("file://".Length);
                if (Engine.WebRoot == null) return null;
                var uri = new Uri(url);
                return Path.Combine(Engine.WebRoot, uri.Host) + Uri.UnescapeDataString(uri.AbsolutePath).Replace("//", "/");
            }
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest.Fetch fetch;
        public WWW(string url) { fetch = new Networking.UnityWebRequest.Fetch(url); }
        public bool isDone { get { return fetch.Done(null); } }
        public override bool keepWaiting { get { return !isDone; } }
        public byte[] bytes { get { return isDone ? fetch.bytes ?? new byte[0] : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public string error { get { return isDone ? fetch.error : null; } }
        public void Dispose() { fetch.cancelled = true; }
    }
}
