/*
 * Sends GET and POST requests with JSON, an optional bearer token and extra headers, and turns the
 * replies into BaseResponse<T>. Each call builds a fresh HttpClient over one lazily created shared
 * handler, so disposing the client at the end of the call keeps the handler's connection pool.
 * HandleResponse maps status codes: 500 and 401 become empty responses carrying that code. A 200
 * with a real body is deserialized with Newtonsoft, other statuses become NotFound, and a missing
 * response or body becomes BadRequest. PlainPostAsync skips this mapping and returns the raw body.
 * Exceptions from sending are rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using WeltaTra.NetworkLayer.BaseResponse;
using Newtonsoft.Json;
using Microsoft.Maui.Controls;

namespace WeltaTra.NetworkLayer.Providers
{
    public class NetworkProvider : INetworkProvider
    {
        // One handler (and its connections) for every call; each call gets its own client, so its token and headers stay its own.
        private readonly Lazy<HttpMessageHandler> _httpHandler = new(() => new HttpClientHandler(),
            System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// A null or empty token leaves Authorization unset; if construction throws, the method
        /// returns null.
        /// </summary>
        private HttpClient GetOrCreateHttpClient(string authToken = "")
        {
            try
            {
                // disposeHandler: false is what lets each request's `using` dispose this client
                // without tearing down the shared handler.
                var httpClient = new HttpClient(_httpHandler.Value, disposeHandler: false)
                {
                    DefaultRequestHeaders =
                    {
                        Accept =
                        {
                            new MediaTypeWithQualityHeaderValue("application/json")
                        }
                    }
                };
                httpClient.DefaultRequestHeaders.Authorization =
                    !string.IsNullOrEmpty(authToken) ? new AuthenticationHeaderValue("Bearer", authToken) : null;
                return httpClient;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        private static void AddHeaderParameter(HttpClient httpClient, List<KeyValuePair<string, string>> headers)
        {
            try
            {

                // Does nothing for a null client or a null or empty header list.
                if (httpClient == null || headers == null || headers?.Count < 1)
                    return;

                // Headers go on this client's defaults, so they affect only this one request.
                // DefaultRequestHeaders.Add throws on content headers such as Content-Type or on
                // malformed values; the catch swallows this, keeping headers already added and
                // dropping the rest.
                foreach (var item in headers)
                    httpClient.DefaultRequestHeaders.Add(item.Key, item.Value);
            }
            catch(Exception e)
            {

            }
        }

        private static async Task<BaseResponse<T>> HandleResponse<T>(HttpResponseMessage httpResponseMessage)
        {
            try
            {
                if (httpResponseMessage != null)
                {
                    if (httpResponseMessage?.Content != null)
                    {
                        var json = await httpResponseMessage.Content.ReadAsStringAsync();

                        // Status is checked before the body: 500 and 401 return a bare response
                        // with that code even when the body has content.
                        if (httpResponseMessage.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            return new BaseResponse<T>() { StatusCode = HttpStatusCode.InternalServerError };
                        }
                        else if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            return new BaseResponse<T>() { StatusCode = HttpStatusCode.Unauthorized };
                        }
                        else if (httpResponseMessage.StatusCode == HttpStatusCode.OK
                            && json != null && json != string.Empty && json != "null")
                        {
                            // The HTTP status is not copied in, so StatusCode holds whatever the
                            // JSON supplies, or its default of 0 when absent.
                            return JsonConvert.DeserializeObject<BaseResponse<T>>(json);
                        }
                        else
                            return new BaseResponse<T>() { StatusCode = HttpStatusCode.NotFound };
                    }
                }
                // Reached when the response or its Content is null.
                return new BaseResponse<T>() { StatusCode = HttpStatusCode.BadRequest };
            }
            catch (Exception e)
            {
                // Malformed JSON or any other failure gives an empty response: Status false,
                // StatusCode 0, GridData default.
                return new BaseResponse<T>();
            }
        }

        public async Task<BaseResponse<T>> GetAsync<T>(string uri, string authToken = "")
        {
            try
            {
                using var httpClient = GetOrCreateHttpClient(authToken);

                // ConfigureAwait(false) lets the continuation run off the calling thread, so
                // callers resume there after awaiting GetAsync.
                using var httpResponseMessage = await httpClient.GetAsync(uri).ConfigureAwait(false);

                return await HandleResponse<T>(httpResponseMessage).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public async Task<BaseResponse<T>> PostAsync<T>(string uri, object data, string authToken = "", List<KeyValuePair<string, string>> headers = null)
        {
            try
            {
                using var httpClient = GetOrCreateHttpClient(authToken);

                if (headers != null)
                {
                    if (headers?.Count > 0)
                        AddHeaderParameter(httpClient, headers);
                }

                StringContent content = null;

                if (data != null)
                {
                    // The request body is written with System.Text.Json, which by default uses
                    // member names exactly as declared, while replies are read with Newtonsoft.
                    content = new StringContent(System.Text.Json.JsonSerializer.Serialize(data));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                }

                // With null data, the POST is sent with no body.
                using var httpResponseMessage = await httpClient.PostAsync(uri, content);

                return await HandleResponse<T>(httpResponseMessage);
            }
            catch(Exception ex)
            {
                throw;
            }
        }

        public async Task<string> PlainPostAsync<T>(string uri, object data, string authToken = "", List<KeyValuePair<string, string>> headers = null)
        {
            try
            {
                using var httpClient = GetOrCreateHttpClient(authToken);

                if (headers != null)
                {
                    if (headers?.Count > 0)
                        AddHeaderParameter(httpClient, headers);
                }

                StringContent content = null;

                if (data != null)
                {
                    content = new StringContent(System.Text.Json.JsonSerializer.Serialize(data));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                }

                using var httpResponseMessage = await httpClient.PostAsync(uri, content);

                // Returns the body for every status code, error replies included, with no status
                // check.
                return await httpResponseMessage.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
