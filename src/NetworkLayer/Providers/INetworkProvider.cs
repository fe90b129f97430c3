/*
 * Declares asynchronous get and post calls addressed by a URI string, each taking an optional
 * token and returning results wrapped in BaseResponse.
 */
using WeltaTra.NetworkLayer.BaseResponse;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WeltaTra.NetworkLayer.Providers
{
    public interface INetworkProvider
    {
        Task<BaseResponse<T>> GetAsync<T>(string uri, string token = "");
        Task<BaseResponse<T>> PostAsync<T>(string uri, object data, string token = "", List<KeyValuePair<string, string>> headers = null);
        /// <summary>
        /// Unlike PostAsync, this returns a plain string rather than BaseResponse, though it still
        /// takes the type parameter T.
        /// </summary>
        Task<String> PlainPostAsync<T>(string uri, object data, string token = "", List<KeyValuePair<string, string>> headers = null);
    }
}
