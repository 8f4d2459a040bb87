/*
 * Describes one opening field; ApiDataUtil numbers these from 1 by list position.
 */
using System;

namespace BidderApi.PrivoNia.Model.Resp
{
    public class ChantMeta
    {
        public Int32 FieldId { get; set; }
        public String FieldDesc { get; set; }
        public string FieldType { get; set; }
    }
}
