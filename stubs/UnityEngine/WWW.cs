// Stand-in for UnityEngine.WWW (Unity engine) over HttpClient. These machines have no network: a URL whose host is
// not this machine's loopback fails at once with an error and no request; loopback requests are made for real.
// As in Unity, isDone is false in the frame the WWW is made. Frames run faster than real time, so after that a
// loopback request is waited for the first time the WWW is read (isDone, error, bytes, text). A coroutine can yield it (it resumes once isDone). Written from src's callers.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly string m_url;
        readonly Task<byte[]> request;
        readonly string immediateError;
        readonly int createdFrame = Time.frameCount;

        public WWW(string url)
        {
            m_url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                immediateError = "Invalid URL: " + url;
            else if (!uri.IsLoopback)
                immediateError = "Couldn't resolve host '" + uri.Host + "' (no network: only loopback requests are made)";
            else
                request = client.GetByteArrayAsync(uri);
        }

        public string url { get { return m_url; } }

        public bool isDone { get { return Time.frameCount != createdFrame && Complete(); } }

        bool Complete()
        {
            if (request == null) return true;
            try
            {
                request.Wait();
            }
            catch (AggregateException)
            {
            }
            return true;
        }

        /// <summary>Null on success; the failure otherwise.</summary>
        public string error
        {
            get
            {
                if (immediateError != null) return immediateError;
                if (Complete() && request.Status == TaskStatus.RanToCompletion) return null;
                Exception e = request.Exception == null ? null : request.Exception.GetBaseException();
                return e == null ? "Request cancelled" : e.Message;
            }
        }

        public byte[] bytes
        {
            get { return request != null && Complete() && request.Status == TaskStatus.RanToCompletion ? request.Result : new byte[0]; }
        }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>A texture sized from the PNG header of the data, else 8x8 (what Unity gives for non-images).</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
                    return new Texture2D(ReadInt(b, 16), ReadInt(b, 20));
                return new Texture2D(8, 8);
            }
        }

        static int ReadInt(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }

        public void Dispose()
        {
        }
    }
}
