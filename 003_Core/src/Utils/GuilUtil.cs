using System;

namespace Core.Utils
{
    public class GuilUtil
    {
        public static string GetGuid()
        {
            string str = string.Empty;
            Guid guid;
            // Hyphenated 36-character form; GetGuidN gives a new GUID as 32 hex digits without
            // hyphens.
            guid = Guid.NewGuid();
            str = guid.ToString();
            return str;
        }
        public static string GetGuidN()
        {
            string str = string.Empty;
            Guid guid;
            guid = Guid.NewGuid();
            str = guid.ToString("N");
            return str;
        }
    }
}
