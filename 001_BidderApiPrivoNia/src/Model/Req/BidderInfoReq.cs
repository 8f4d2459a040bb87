/*
 * Holds a single integer section id for a request; data only.
 */
using System;

namespace BidderApi.PrivoNia.Model.Req {
    public class BidderInfoReq {
        public Int32 SectionId { get; set; }
    }
}
