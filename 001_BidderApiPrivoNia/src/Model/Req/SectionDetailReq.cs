/*
 * Pairs a token string with an integer section id; plain data with no validation.
 */
using System;

namespace BidderApi.PrivoNia.Model.Req
{
    public class SectionDetailReq
    {
        public String Token { get; set; }
        public Int32 SectionId { get; set; }
    }
}
