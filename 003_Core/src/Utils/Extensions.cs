using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using Core.Utils;

/// <summary>
/// Conversions and helpers the project calls on strings, objects, lists and XML elements. They sit in
/// the global namespace, so every file sees them without a using.
/// </summary>
public static class CoreExtensions
{
    /// <summary>
    /// The number in value, or 0 when it holds none.
    /// </summary>
    public static int ToSafeInt(this string value)
    {
        int result;
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
    }

    public static double ToSafeDouble(this string value)
    {
        double result;
        return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
    }

    /// <summary>
    /// value as text, or defaultValue when value is null.
    /// </summary>
    public static string ToSafeString(this object value, string defaultValue = "")
    {
        return value?.ToString() ?? defaultValue;
    }

    /// <summary>
    /// Breaks text into lines of at most count characters, joined by "\r\n".
    /// </summary>
    public static string WrappingOver(this string text, int count)
    {
        if (text == null || text.Length <= count)
        {
            return text;
        }
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < text.Length; i += count)
        {
            if (i > 0)
            {
                builder.Append("\r\n");
            }
            builder.Append(text, i, Math.Min(count, text.Length - i));
        }
        return builder.ToString();
    }

    public static string Join(this IEnumerable<string> values, string separator)
    {
        return string.Join(separator, values);
    }

    /// <summary>
    /// The attribute's value, or an empty string when the element or the attribute is missing.
    /// </summary>
    public static string GetSafeAttribute(this XmlElement element, string name)
    {
        return element?.GetAttribute(name) ?? string.Empty;
    }

    public static bool IsUrlMatching(this string url, string prefix, string sectionToCompare)
    {
        return UrlUtil.IsUrlMatching(url, prefix, sectionToCompare);
    }

    public static Dictionary<string, string> ParseQueryString(this string url)
    {
        return UrlUtil.ParseQueryString(url);
    }

    public static void CopyTo<S, T>(this S source, T target)
    {
        ObjectCopyUtil.CopyTo(source, target);
    }
}
