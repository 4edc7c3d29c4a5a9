// Stand-in for the Unity engine's UnityEngine.Networking: real HTTP through HttpClient (not Unity's code).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] received;

        public byte[] data => received;
        public string text => received == null ? null : Encoding.UTF8.GetString(received);

        internal virtual void Finish(byte[] bytes) => received = bytes;

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where disposing a download handler frees the
        /// native memory behind its data.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Gives a Texture2D of the image's size (read from a PNG header; 100 x 100 for other data).</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        /// <summary>
        /// The readable argument is ignored here; in Unity it decides whether the texture's pixels
        /// can still be read from script after the download.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        public Texture2D texture { get; private set; }

        internal override void Finish(byte[] bytes)
        {
            base.Finish(bytes);
            bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            // Width and height come straight from the PNG header bytes, and the pixels are never
            // decoded. Any other data, JPEG included, gives a 100 x 100 texture here, while Unity
            // decodes PNG and JPEG data into the texture.
            int w = png ? bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19] : 100;
            int h = png ? bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23] : 100;
            texture = new Texture2D(Math.Max(1, w), Math.Max(1, h)) { name = "downloaded" };
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    /// <summary>
    /// The request runs on a background thread; the frame loop (Engine.Step) finishes it on the main
    /// thread at the start of the first frame after the answer came, so coroutines see it there.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        internal Task<(long status, byte[] body, string error)> task;
        internal UnityWebRequestAsyncOperation operation;
        CancellationTokenSource abort;

        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>Seconds; 0 waits as long as it takes.</summary>
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            abort = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            string u = url;
            CancellationToken token = abort.Token;
            task = Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = await client.GetAsync(u, token);
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync(token);
                    return ((long)response.StatusCode, bytes, (string)null);
                }
                catch (OperationCanceledException)
                {
                    return (0L, (byte[])null, "Request timeout");
                }
                catch (Exception e)
                {
                    return (0L, (byte[])null, "Cannot connect to destination host: " + e.Message);
                }
            });
            WebRequests.Add(this);
            return operation;
        }

        /// <summary>Applies the background answer on the main thread.</summary>
        internal void Finish()
        {
            var (status, body, failure) = task.Result;
            responseCode = status;
            if (failure != null)
            {
                error = failure;
                result = Result.ConnectionError;
            }
            else if (status >= 400)
            {
                error = $"HTTP/1.1 {status} {((System.Net.HttpStatusCode)status)}";
                result = Result.ProtocolError;
            }
            else result = Result.Success;
            downloadHandler?.Finish(body ?? new byte[0]);
            isDone = true;
            operation.Complete();
        }

        public void Dispose()
        {
            abort?.Cancel();
            WebRequests.Remove(this);
        }
    }

    /// <summary>The requests in flight; Engine.Step finishes the answered ones.</summary>
    internal static class WebRequests
    {
        static readonly List<UnityWebRequest> inFlight = new List<UnityWebRequest>();

        internal static bool InFlight => inFlight.Count > 0;

        internal static void Add(UnityWebRequest r) => inFlight.Add(r);
        internal static void Remove(UnityWebRequest r) => inFlight.Remove(r);
        internal static void Clear() => inFlight.Clear();

        internal static void Poll()
        {
            foreach (UnityWebRequest r in inFlight.ToArray())
                if (r.task.IsCompleted)
                {
                    inFlight.Remove(r);
                    r.Finish();
                }
        }
    }
}
