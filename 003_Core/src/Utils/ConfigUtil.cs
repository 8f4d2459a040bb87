/*
 * Reads a value from the application's appSettings and returns it as is, logging a warning first
 * when it is missing or empty.
 */
using System.Configuration;

namespace Core.Utils
{
    public class ConfigUtil
    {
        public static string Get(string name)
        {
            string value = ConfigurationManager.AppSettings.Get(name);
            if (string.IsNullOrEmpty(value))
            {
                Log.Warn("未读取到配置项：" + name);
            }
            return value;
        }
    }
}
