/*
 * Extension methods that call Json.NET with default settings, so the JSON matches plain
 * JsonConvert with no custom options.
 */
using Newtonsoft.Json;

namespace Core.Utils
{
 public   static class NewtonsoftJsonExtension
    {
        /// <summary>
        /// json反序列化
        /// </summary>
        public static T DeserializeObjectFromJson_NJ<T>(this string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }
        /// <summary>
        /// json序列化
        /// </summary>
        public static string SerializeObjectToJson_NJ<T>(this T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
