using System;
using System.Text;

namespace Core.Utils
{
    public static class RandomStringUtil
    {
        private const string Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        private static readonly Random Random = new Random();

        /// <summary>
        /// A string of length letters and digits, such as a temporary file name.
        /// </summary>
        public static string Create(int length)
        {
            StringBuilder builder = new StringBuilder(length);
            lock (Random)
            {
                for (int i = 0; i < length; i++)
                {
                    builder.Append(Chars[Random.Next(Chars.Length)]);
                }
            }
            return builder.ToString();
        }
    }
}
