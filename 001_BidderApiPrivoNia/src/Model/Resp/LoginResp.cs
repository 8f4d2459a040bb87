/*
 * Holds what a login returns: a token string plus Name, OrgCode and Mobile strings.
 */
using System;

namespace BidderApi.PrivoNia.Model.Resp
{
    public class LoginResp
    {
        public String Token { get; set; }
        public String Name { get; set; }

        public String OrgCode { get; set; }
        
        public String Mobile { get; set; }
    }
}
