using System.Text.RegularExpressions;

namespace Core.Utils
{
    public static class ToolHelper
    {
        private static readonly Regex Number = new Regex(@"^[+-]?(\d+)(?:\.(\d+))?$");

        /// <summary>
        /// A plain decimal number such as "12", "-3" or "0.125".
        /// </summary>
        public static bool IsNumeric(string value)
        {
            return value != null && Number.IsMatch(value);
        }

        /// <summary>
        /// A decimal number of at most precision digits, scale of them after the point, as a SQL
        /// decimal(precision, scale): with (15, 4), "12.5" fits and "1.23456" does not.
        /// </summary>
        public static bool IsNumeric(string value, int precision, int scale)
        {
            if (value == null)
            {
                return false;
            }
            Match match = Number.Match(value);
            return match.Success
                && match.Groups[1].Value.TrimStart('0').Length <= precision - scale
                && match.Groups[2].Value.Length <= scale;
        }
    }
}
