/*
 * Describes one bidding document; ApiDataUtil turns FileSecrecyType 0 into 明标 and any other value
 * into 暗标.
 */
using System;

namespace BidderApi.PrivoNia.Model.Resp
{
    public class BiddingDocMeta
    {
        public Int32 FileId { get; set; }
        public String FileDesc { get; set; }
        public Int32 FileSecrecyType { get; set; } //明暗标，0=明标 1=暗标
    }
}
