/*
 * Holds a single lower-case phone string for a request; no logic.
 */
using System;

namespace BidderApi.PrivoNia.Model.Req {
    public class SendSmsReq {
        public String phone { get; set; }
    }
}
