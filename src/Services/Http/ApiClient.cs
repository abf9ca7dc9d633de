using Newtonsoft.Json;
using rensatro.Models;
using rensatro.Models.Exceptions;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace rensatro.Services.Http
{
    /// <summary>
    /// Sends requests to the back-end as JSON over HTTP. The base URLs come from the settings
    /// (MainAPIURL, DataAPIURL, FrontendURL). Each request carries the stored session token as
    /// Bearer and the client instance id as CTID unless the resource turns them off. A reply with
    /// an error status reaches the caller as a RensatroException.
    /// </summary>
    public static class ApiClient
    {
        #region Fields

        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// One id per running client; the back-end echoes it in push notifications
        /// (PushNotificationType.CTID), so the client can tell its own changes apart.
        /// </summary>
        private static readonly string ClientInstanceID = Guid.NewGuid().ToString();

        #endregion

        #region Properties

        private static string MainAPIURL => Properties.Settings.Default.MainAPIURL;

        public static string DataAPIURL => Properties.Settings.Default.DataAPIURL;

        public static string FrontendURL => Properties.Settings.Default.FrontendURL;

        #endregion

        #region Requests

        public static Task<Tuple<bool, T>> Get<T>(string path)
        {
            return SendRequest<T>(new RequestResource(path) { Method = HttpMethod.GET });
        }

        public static Task<Tuple<bool, T>> Post<T>(string path, object body)
        {
            return SendRequest<T>(new RequestResource(path) { Method = HttpMethod.POST, Content = body });
        }

        public static Task<ApiClientResult> Post(string path, object body)
        {
            return SendRequest(new RequestResource(path) { Method = HttpMethod.POST, Content = body });
        }

        public static Task<Tuple<bool, T>> Put<T>(string path, object body)
        {
            return SendRequest<T>(new RequestResource(path) { Method = HttpMethod.PUT, Content = body });
        }

        public static Task<ApiClientResult> Put(string path, object body)
        {
            return SendRequest(new RequestResource(path) { Method = HttpMethod.PUT, Content = body });
        }

        public static Task<ApiClientResult> Patch(string path, object body)
        {
            return SendRequest(new RequestResource(path) { Method = HttpMethod.PATCH, Content = body });
        }

        public static Task<ApiClientResult> Delete(string path)
        {
            return SendRequest(new RequestResource(path) { Method = HttpMethod.DELETE });
        }

        /// <summary>
        /// Sends the resource and reads the JSON reply into T. The flag is false when the reply
        /// had no body; T is then its default.
        /// </summary>
        public static async Task<Tuple<bool, T>> SendRequest<T>(RequestResource resource, CancellationToken cancellationToken = default)
        {
            byte[] body = await Send(resource, cancellationToken);
            if (body.Length == 0)
            {
                return Tuple.Create(false, default(T));
            }

            return Tuple.Create(true, JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(body)));
        }

        /// <summary>
        /// Sends the resource; the reply bytes are kept only when the resource asks for them.
        /// </summary>
        public static async Task<ApiClientResult> SendRequest(RequestResource resource, CancellationToken cancellationToken = default)
        {
            byte[] body = await Send(resource, cancellationToken);
            return new ApiClientResult { Body = resource.ReadBody ? body : null };
        }

        /// <summary>
        /// Downloads a file from a full URL to path, reporting the share done (0 to 1) when the
        /// size is known. Returns false when the server refuses the download.
        /// </summary>
        public static async Task<bool> DownloadFile(string url, string path, IProgress<float> progress, CancellationToken cancellationToken)
        {
            using HttpResponseMessage response = await Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }

            long? total = response.Content.Headers.ContentLength;
            await using Stream source = await response.Content.ReadAsStreamAsync(cancellationToken);
            await using FileStream target = File.Create(path);
            byte[] buffer = new byte[81920];
            long done = 0;
            int count;
            while ((count = await source.ReadAsync(buffer, cancellationToken)) > 0)
            {
                await target.WriteAsync(buffer.AsMemory(0, count), cancellationToken);
                done += count;
                if (total > 0)
                {
                    progress?.Report((float)done / total.Value);
                }
            }

            return true;
        }

        #endregion

        #region Helpers

        private static async Task<byte[]> Send(RequestResource resource, CancellationToken cancellationToken)
        {
            using HttpRequestMessage request = new HttpRequestMessage(new System.Net.Http.HttpMethod(resource.Method.ToString()), BuildUrl(resource));

            string token = UserData.UserInformation?.RensatroToken;
            if (resource.Bearer && !string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            if (resource.CTID)
            {
                request.Headers.Add("CTID", ClientInstanceID);
            }

            if (resource.PreventMinimal)
            {
                request.Headers.Add("Prefer", "return=representation");
            }

            request.Content = BuildContent(resource);

            using HttpResponseMessage response = await Client.SendAsync(request, cancellationToken);
            byte[] body = await response.Content.ReadAsByteArrayAsync(cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                throw new RensatroException(ReadError(response, body));
            }

            return body;
        }

        private static string BuildUrl(RequestResource resource)
        {
            string baseUrl = resource.Host == APIHostCodeType.DataAPI ? DataAPIURL : MainAPIURL;
            string url = baseUrl.TrimEnd('/') + resource.Path;
            if (resource.QueryParams.Any())
            {
                url += (url.Contains('?') ? "&" : "?")
                       + string.Join("&", resource.QueryParams.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value ?? string.Empty)));
            }

            return url;
        }

        private static HttpContent BuildContent(RequestResource resource)
        {
            if (resource.Content == null)
            {
                return null;
            }

            if (resource.FileDetails != null)
            {
                ByteArrayContent file = new ByteArrayContent((byte[])resource.Content);
                file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                return new MultipartFormDataContent { { file, resource.FileDetails.FieldName, resource.FileDetails.FileName } };
            }

            return new StringContent(JsonConvert.SerializeObject(resource.Content), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// The back-end answers errors as {errorMessage, messages}; any other reply text, or the
        /// status when there is none, becomes the message.
        /// </summary>
        private static RensatroErrorType ReadError(HttpResponseMessage response, byte[] body)
        {
            string text = Encoding.UTF8.GetString(body);
            RensatroErrorType error = null;
            try
            {
                error = JsonConvert.DeserializeObject<RensatroErrorType>(text);
            }
            catch (JsonException)
            {
            }

            error ??= new RensatroErrorType();
            if (string.IsNullOrEmpty(error.ErrorMessage))
            {
                error.ErrorMessage = string.IsNullOrWhiteSpace(text) ? $"{(int)response.StatusCode} {response.ReasonPhrase}" : text;
            }

            return error;
        }

        #endregion
    }
}
