using System;
using System.IO;
using System.Net;

namespace VelriVia
{
    /// <summary>The default communication channel: plain HTTP requests to <see cref="Url"/>.</summary>
    internal sealed class HttpComm : IComm
    {
        private const int ChunkSize = 65536;

        internal HttpComm(string url)
        {
            Url = url;
            UploadMethod = "PUT";
        }

        public string Url { get; set; }
        public ICredentials Credentials { get; set; }
        public bool ProxyUseDefaultCredentials { get; set; }
        public string UploadMethod { get; set; }
        public bool IsUserDefined { get { return false; } }

        public void Download(string folder, string fileName, DownloadStatusDelegate status, object userData, ref string filePath, ref bool resume)
        {
            Directory.CreateDirectory(folder);
            filePath = Path.Combine(folder, fileName);
            long start = resume && File.Exists(filePath) ? new FileInfo(filePath).Length : 0;
            using (FileStream file = new FileStream(filePath, start > 0 ? FileMode.Append : FileMode.Create))
            {
                Receive(start > 0 ? start : (long?)null, null, file, start, status, userData);
            }
            resume = false;
        }

        public void GetBytes(long? from, long? to, DownloadStatusDelegate status, object userData, ref byte[] bytes)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                Receive(from, to, buffer, 0, status, userData);
                bytes = buffer.ToArray();
            }
        }

        public void DownloadRange(string filePath, long? from, long? to, DateTime lastModified, DownloadStatusDelegate status, object userData)
        {
            using (FileStream file = new FileStream(filePath, FileMode.Create))
            {
                Receive(from, to, file, 0, status, userData);
            }
            File.SetLastWriteTime(filePath, lastModified);
        }

        public void Upload(string folder, string fileName, UploadOverwritePolicy policy, UploadStatusDelegate status, object userData, ref string serverLocation)
        {
            byte[] content = File.ReadAllBytes(Path.Combine(folder, fileName));
            Send(UploadMethod, content);
            if (status != null) status(content.Length, content.Length, userData, null);
            serverLocation = Url;
        }

        /// <summary>Posts a request body and returns the answer's body.</summary>
        internal byte[] Post(byte[] body)
        {
            return Send("POST", body);
        }

        private HttpWebRequest CreateRequest()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Credentials = Credentials;
            if (ProxyUseDefaultCredentials && request.Proxy != null) request.Proxy.Credentials = CredentialCache.DefaultCredentials;
            return request;
        }

        private byte[] Send(string method, byte[] body)
        {
            HttpWebRequest request = CreateRequest();
            request.Method = method;
            try
            {
                using (Stream stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
                using (WebResponse response = request.GetResponse())
                using (MemoryStream answer = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(answer);
                    return answer.ToArray();
                }
            }
            catch (WebException e)
            {
                throw Translate(e);
            }
        }

        private void Receive(long? from, long? to, Stream target, long done, DownloadStatusDelegate status, object userData)
        {
            HttpWebRequest request = CreateRequest();
            if (from.HasValue && to.HasValue) request.AddRange(from.Value, to.Value);
            else if (from.HasValue) request.AddRange(from.Value);
            try
            {
                using (WebResponse response = request.GetResponse())
                using (Stream source = response.GetResponseStream())
                {
                    long total = done + response.ContentLength;
                    byte[] buffer = new byte[ChunkSize];
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, read);
                        done += read;
                        if (status != null && status(done, total, userData, null) != DownloadStatus.Continue)
                        {
                            throw new DownloadException("The download was stopped", null);
                        }
                    }
                }
            }
            catch (WebException e)
            {
                throw Translate(e);
            }
        }

        private Exception Translate(WebException e)
        {
            if (e.Status == WebExceptionStatus.Timeout)
            {
                return new ExternalCommException("Timeout on connection to server " + Url, e);
            }
            HttpWebResponse response = e.Response as HttpWebResponse;
            return new ServerResponseException(e.Message, response == null ? 0 : (int)response.StatusCode, e);
        }

        public void Dispose()
        {
        }
    }
}
