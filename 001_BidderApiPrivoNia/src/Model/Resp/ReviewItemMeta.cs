/*
 * Describes one review item; ApiDataUtil maps SpecifyPosition to true only when it equals 1.
 */
using System;

namespace BidderApi.PrivoNia.Model.Resp
{
    public class ReviewItemMeta
    {
        public String MainItemName { get; set; }
        public String SubItemName { get; set; }
        public Int32 SpecifyPosition { get; set; } //是否需要指定位置，0=不需要 1=需要
    }
}
