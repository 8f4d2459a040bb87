/*
 * Returns new GUID strings, hyphenated by default or as 32 plain hex digits with N.
 */
using System;

namespace Core.Utils
{
    public class GuilUtil
    {
        public static string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }
        public static string GetGuidN()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
