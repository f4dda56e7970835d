// Stand-in for IO.Swagger.Client, the transport of the Swagger-generated controller client: ApiClient sends
// each call as a real HTTP/HTTPS request (JSON body, Basic authentication) to the base path it is given.
// As in the generated client, an answer outside 2xx throws ApiException with its status code, and a
// controller that can't be reached throws ApiException with code 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace IO.Swagger.Client
{
    public class ApiClient
    {
        private static readonly JsonSerializerSettings serializerSettings =
            new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        public ApiClient(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; }

        internal async Task<ApiResponse<T>> CallApiAsync<T>(Configuration configuration, string method, string path,
            object body)
        {
            var request = (HttpWebRequest) WebRequest.Create(BasePath.TrimEnd('/') + path);
            request.Method = method;
            request.Accept = "application/json";
            if (configuration.DefaultHeader != null)
            {
                foreach (var header in configuration.DefaultHeader)
                    request.Headers[header.Key] = header.Value;
            }

            if (configuration.Username != null)
            {
                var credentials = Encoding.UTF8.GetBytes(configuration.Username + ":" + configuration.Password);
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(credentials);
            }

            HttpWebResponse response;
            try
            {
                if (body != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body, serializerSettings));
                    request.ContentType = "application/json";
                    using (var stream = await request.GetRequestStreamAsync().ConfigureAwait(false))
                        await stream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
                }
                else if (method != "GET")
                {
                    request.ContentLength = 0;
                }

                response = (HttpWebResponse) await request.GetResponseAsync().ConfigureAwait(false);
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                response = (HttpWebResponse) e.Response;
            }
            catch (WebException e)
            {
                throw new ApiException(0, $"Error calling {method} {path}: {e.Message}");
            }

            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                var content = await reader.ReadToEndAsync().ConfigureAwait(false);
                var statusCode = (int) response.StatusCode;
                if (statusCode < 200 || statusCode >= 300)
                    throw new ApiException(statusCode, $"Error calling {method} {path}: {content}");

                var data = typeof(T) == typeof(object) || content.Length == 0
                    ? default(T)
                    : JsonConvert.DeserializeObject<T>(content, serializerSettings);
                return new ApiResponse<T>(statusCode, data);
            }
        }
    }

    public class Configuration
    {
        public Configuration(ApiClient apiClient, IDictionary<string, string> defaultHeader, string username,
            string password)
        {
            ApiClient = apiClient;
            DefaultHeader = defaultHeader;
            Username = username;
            Password = password;
        }

        public ApiClient ApiClient { get; }
        public IDictionary<string, string> DefaultHeader { get; }
        public string Username { get; }
        public string Password { get; }

        internal Task<ApiResponse<T>> CallAsync<T>(string method, string path, object body = null)
        {
            return ApiClient.CallApiAsync<T>(this, method, path, body);
        }

        internal ApiResponse<T> Call<T>(string method, string path, object body = null)
        {
            return CallAsync<T>(method, path, body).GetAwaiter().GetResult();
        }
    }

    public class ApiResponse<T>
    {
        public ApiResponse(int statusCode, T data)
        {
            StatusCode = statusCode;
            Data = data;
        }

        public int StatusCode { get; }
        public T Data { get; }
    }

    public class ApiException : Exception
    {
        public ApiException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
