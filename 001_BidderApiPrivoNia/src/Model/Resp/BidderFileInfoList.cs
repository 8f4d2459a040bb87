/*
 * Groups a section's name and code with that section's BidderFileInfo entries; data only.
 */
using System.Collections.Generic;

namespace BidderApi.PrivoNia.Model.Resp {
    public class BidderFileInfoList {
        public string sectionName { get; set; }
        public string sectionCode { get; set; }
        public List<BidderFileInfo> bidderFileInfoList { get; set; }
    }
}
