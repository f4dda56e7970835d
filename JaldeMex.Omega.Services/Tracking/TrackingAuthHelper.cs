using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace JaldeMex.Omega.Services.Tracking
{
    /// <summary>
    /// HTTP calls to the tracking server, authenticated with the client id and secret of the tracking configuration
    /// </summary>
    public static class TrackingAuthHelper
    {
        private static readonly HttpClient client = new HttpClient();

        public static Task<HttpResponseMessage> GetAsync(string uri)
        {
            return SendAsync(HttpMethod.Get, uri, null);
        }

        public static Task<HttpResponseMessage> PostAsync(string uri, object content)
        {
            return SendAsync(HttpMethod.Post, uri, content);
        }

        public static Task<HttpResponseMessage> PutAsync(string uri, object content)
        {
            return SendAsync(HttpMethod.Put, uri, content);
        }

        public static Task<HttpResponseMessage> DeleteAsync(string uri)
        {
            return SendAsync(HttpMethod.Delete, uri, null);
        }

        private static Task<HttpResponseMessage> SendAsync(HttpMethod method, string uri, object content)
        {
            var request = new HttpRequestMessage(method, uri);
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(TrackingService.ClientId + ":" + TrackingService.ClientSecret)));
            if (content != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json");
            }
            return client.SendAsync(request, TrackingService.Token);
        }
    }
}
