/*
 * Converts text or bytes to and from Base64, using UTF-8 unless an encoding is given. The string
 * overloads return their input when the Base64 or text conversion step fails. Of the byte
 * overloads, encoding returns an empty string on failure and decoding throws.
 */
using System;
using System.Text;

namespace Core.Utils
{
    public class Base64Util
    {
        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="source">原始字符串</param>
        /// <returns>加密结果</returns>
        public static string Base64Encode(string source)
        {
            return Base64Encode(Encoding.UTF8, source);
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="encodeType">编码类型</param>
        /// <param name="source">原始字符串</param>
        /// <returns>加密结果</returns>
        public static string Base64Encode(Encoding encodeType, string source)
        {
            string encode = string.Empty;
            // GetBytes sits outside the try, so a failure here reaches the caller and only the
            // Base64 step falls back. For example, UTF-8 "Hi" gives bytes 72 105, which encode to
            // "SGk=".
            byte[] bytes = encodeType.GetBytes(source);
            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                encode = source;
            }

            return encode;
        }

        public static string Base64EncodeByte(byte[] bytes)
        {
            // If the conversion fails, this empty string is returned.
            string encode = string.Empty;
            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            { }

            return encode;
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="result">内容</param>
        /// <returns>解密结果</returns>
        public static string Base64Decode(string result)
        {
            return Base64Decode(Encoding.UTF8, result);
        }


        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="encodeType">编码类型</param>
        /// <param name="result">内容</param>
        /// <returns>解密结果</returns>
        public static string Base64Decode(Encoding encodeType, string result)
        {
            string decode = string.Empty;
            // Malformed Base64 throws here, before the try, so only the text decoding falls back
            // to returning the input unchanged.
            byte[] bytes = Convert.FromBase64String(result);
            try
            {
                decode = encodeType.GetString(bytes);
            }
            catch
            {
                decode = result;
            }

            return decode;
        }

        public static byte[] Base64DecodeByte(string result)
        {
            // Nothing is caught, so invalid input throws to the caller.
            return Convert.FromBase64String(result);
        }
    }
}
