/*
 * Full section description: project and section ids and names, an Ebidding integer, an opening
 * time kept as a string, and three metadata lists. ApiDataUtil copies the ids, names and lists
 * into GEditorModel but not Ebidding or the time.
 */
using System;
using System.Collections.Generic;

namespace BidderApi.PrivoNia.Model.Resp
{
    public class SectionDetail
    {
        public Int32 ProjectId { get; set; }
        public String ProjectCode { get; set; }
        public String ProjectName { get; set; }
        public String SectionCode { get; set; }
        public String SectionName { get; set; }
        public Int32 Ebidding { get; set; }
        public String BidOpeningTime { get; set; }
        public List<BiddingDocMeta> BiddingDocMetaList { get; set; }
        public List<ChantMeta> ChantMetaList { get; set; }
        public List<ReviewItemMeta> ReviewItemMetaList { get; set; }
    }
}
