/*
 * Holds only a token string for a request; plain data with no logic.
 */
using System;

namespace BidderApi.PrivoNia.Model.Req
{
    public class SectionListReq
    {
        public String Token { get; set; }
    }
}
