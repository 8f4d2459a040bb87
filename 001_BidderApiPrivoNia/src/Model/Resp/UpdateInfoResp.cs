/*
 * Describes an available update: version and notice text, two integer status fields, a timestamp
 * string and a download URL; data only.
 */
using System;

namespace BidderApi.PrivoNia.Model.Resp {
    public class UpdateInfoResp {
        public string version { get; set; }
        public string notice { get; set; }
        public Int32 forceStatus { get; set; }
        public string updateAt { get; set; }
        public string downloadUrl { get; set; }
        public Int32 updateType { get; set; }
    }
}
