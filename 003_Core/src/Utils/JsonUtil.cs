using Newtonsoft.Json;
using System;

namespace Core.Utils
{
    public class JsonUtil
    {
        /// <summary>
        /// Javascript对象序列化
        /// </summary>
        /// <param name="obj">要序列化的对象实例.</param>
        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Javascript对象序列化
        /// </summary>
        /// <param name="obj">要序列化的对象实例.</param>
        /// <param name="type">对象的类型.</param>
        public static string SerializeObject(object obj, Type type)
        {
            // Null settings mean the default settings; type only matters for type-name handling.
            return JsonConvert.SerializeObject(obj, type,null);
        }

        /// <summary>
        /// Javascript对象反序列化
        /// </summary>
        /// <typeparam name="T">对象的类型.</typeparam>
        /// <param name="value">json字符串.</param>
        /// <returns>T object.</returns>
        public static T DeserializeObject<T>(string value)
        {
            // Malformed JSON throws here, unlike the Type overload.
            return JsonConvert.DeserializeObject<T>(value);
        }

        /// <summary>
        /// Javascript对象反序列化
        /// </summary>
        /// <param name="value">json字符串.</param>
        /// <param name="type">对象的类型.</param>
        /// <returns> object.</returns>
        public static object DeserializeObject(string value, Type type)
        {
            try
            {
                // Any parse or conversion error returns null, so null also stands for failure.
                return JsonConvert.DeserializeObject(value, type);
            }
            catch(Exception e)
            {
                return null;
            }
        }
    }
}
