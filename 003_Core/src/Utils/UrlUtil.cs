/*
 * Converts strings to and from hexadecimal encodings of their UTF-8 bytes, and pulls parts out of
 * URLs: the segment after a prefix, and the query string as a dictionary. Both encoders write
 * every byte as two lowercase hex digits, one with a leading "%" and one without. UrlDecode reads
 * back only the form without "%". IsUrlMatching builds on ExtractUrl and compares its result
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Core.Utils
{
    public class UrlUtil
    {
        public static string UrlEncode(string str)
        {
            StringBuilder sb = new StringBuilder();
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            foreach (byte b2 in bytes)
            {
                // Every byte is escaped, letters included, and the padding keeps one-digit values
                // two wide, so byte 10 becomes "%0a".
                sb.Append("%" + Convert.ToString(b2, 16).PadLeft(2, '0'));
            }
            return sb.ToString();
        }
        public static string UrlEncode2(string str)
        {
            StringBuilder sb = new StringBuilder();
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            foreach (byte b2 in bytes)
            {
                sb.Append(Convert.ToString(b2, 16).PadLeft(2, '0'));
            }
            return sb.ToString();
        }
        
        public static string UrlDecode(string str)
        {
            char[] cs = str.ToCharArray();
            // Reads two hex characters per byte, the form UrlEncode2 writes; the integer division
            // drops an odd trailing character.
            byte[] btArray = new byte[cs.Length / 2];
            int j = 0;
            for (int i = 0; i < btArray.Length; i++)
            {
                btArray[i] = Byte.Parse(cs[j].ToString() + cs[j + 1].ToString(), System.Globalization.NumberStyles.HexNumber);
                j = j + 2;
            }
            str = Encoding.UTF8.GetString(btArray);
            return str;
        }

		public static string ExtractUrl(string url, string prefix)
		{
            // Takes the text after the first occurrence of prefix up to the first "?" or the end,
            // so "/api/user?id=1" with prefix "/api/" gives "user".
            int startIndex = url.IndexOf(prefix) + prefix.Length;

            int endIndex = url.IndexOf("?", startIndex);

            if (endIndex == -1) endIndex = url.Length;

            return url.Substring(startIndex, endIndex - startIndex);
		}

        public static bool IsUrlMatching(string url, string prefix, string sectionToCompare)
        {
            return string.Equals(ExtractUrl(url, prefix), sectionToCompare, StringComparison.OrdinalIgnoreCase);
        }

		public static Dictionary<string, string> ParseQueryString(string url)
		{
			if (string.IsNullOrWhiteSpace(url))
			{
				throw new ArgumentNullException(nameof(url));
			}
			// The Uri constructor needs an absolute URL here; a relative one throws.
			Uri uri = new Uri(url);
			if (string.IsNullOrWhiteSpace(uri.Query))
			{
				return new Dictionary<string, string>();
			}
			// Splits each pair only at its first "=" and unescapes the value but not the key. A
			// bare key maps to an empty string, and repeated keys are joined with commas, so
			// "?a=1&a=2&b" yields a="1,2" and b="".
			return (from part in (from param in uri.Query.Substring(1).Split(new char[]
                    {
                        '&'
                    }, StringSplitOptions.RemoveEmptyEntries)
				select param.Split(new char[]
				{
					'='
				}, 2, StringSplitOptions.RemoveEmptyEntries)).GroupBy(part => part[0], delegate(string[] part)
				{
					if (part.Length <= 1)
					{
						return string.Empty;
					}
					return Uri.UnescapeDataString(part[1]);
				})
				select part).ToDictionary((IGrouping<string, string> group) => group.Key, (IGrouping<string, string> group) => string.Join(",", group));
		}
	}
}
