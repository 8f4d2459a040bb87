/*
 * Generic envelope pairing a status flag and message with a payload of type T.
 */
namespace BidderApi.PrivoNia.Model.Resp
{
    public class ApiBaseResp<T>
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
