/*
 * Envelope for API replies: paging counts, a status flag and message, and the typed payload in
 * GridData. NetworkProvider either deserializes it from JSON or builds one that carries only an
 * HttpStatusCode.
 */
using System.Net;

namespace WeltaTra.NetworkLayer.BaseResponse
{
    public class BaseResponse<T>
    {
        public int CurrentPage { get; set; }
        public bool Status { get; set; }
        public string Message { get; set; }
        public int PageIndex { get; set; }
        public int TotalRowCount { get; set; }
        public int TotalPageCount { get; set; }
        public T GridData { get; set; }

        public HttpStatusCode StatusCode { get; set; }
        public int? FailReason { get; set; }
    }

    public class PlainBaseResponse<T>
    {

    }
}
