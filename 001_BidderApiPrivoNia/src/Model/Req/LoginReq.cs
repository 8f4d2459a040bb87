/*
 * Carries login input as four plain strings, with no checks of its own.
 */
using System;

namespace BidderApi.PrivoNia.Model.Req
{
    public class LoginReq
    {
        public String Phone { get; set; }
        public String Name { get; set; }
        public String Password { get; set; }
        
        public String Code { get; set; }
    }
}
