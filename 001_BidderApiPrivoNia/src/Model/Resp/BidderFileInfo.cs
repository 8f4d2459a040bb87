/*
 * Describes one bidder's file as identifying strings, an integer type, summary text and a URL; it
 * holds data only and does nothing itself.
 */
using System;

namespace BidderApi.PrivoNia.Model.Resp {
    public class BidderFileInfo {
        public string bidderLicenseNumber { get; set; }
        public string bidderName { get; set; }
        public Int32 bidderType { get; set; }
        public string anonymityBidCode { get; set; }
        public string fileSummaryDetail { get; set; }
        public string plainFileUrl { get; set; }
    }
}
