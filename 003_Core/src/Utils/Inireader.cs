/*
 * Reads and writes INI values through the Win32 profile-string functions. Reads look in the
 * release section first, then in the system section, then fall back to a default. Writes go only
 * to the system section, so a key present in release hides anything Set writes. The typed
 * overloads parse the string result and return the default when parsing fails.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Core.Utils
{
    public static class IniUtil
    {
        private static string section = "system";
        private static string overrideSection = "release";

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filepath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern long GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filepath);

        public static string Get(string file, string item, string def)
        {
            try
            {
                // The buffer holds 255 characters, so at most 254 characters of a value come back.
                StringBuilder stringBuilder = new StringBuilder(255);
                GetPrivateProfileString(overrideSection, item, "", stringBuilder, 255, file);
                // An empty value counts as missing, so the read falls through to the next section
                // and then to def.
                if (string.IsNullOrEmpty(stringBuilder.ToString()))
                {
                    GetPrivateProfileString(section, item, "", stringBuilder, 255, file);
                }
                if (string.IsNullOrEmpty(stringBuilder.ToString()))
                {
                    return def;
                }
                return stringBuilder.ToString();

            }
            catch (Exception ex)
            {
                Log.Info("Ini Get:" + ex.Message);
            }
            return def;
        }
        public static int Get(string file, string item, int def)
        {
            try
            {
                // Example: 12 gives 12; a non-number such as abc throws in Convert, is logged, and
                // def is returned.
                return Convert.ToInt32(Get(file, item, def.ToString()));
            }
            catch (Exception ex)
            {
                Log.Info("Ini Get:" + ex.Message);
            }
            return def;
        }
        public static bool Get(string file, string item, bool def)
        {
            try
            {
                // Accepts True or False in any case; 1 or yes throws, and def is returned.
                return Convert.ToBoolean(Get(file, item, def.ToString()));
            }
            catch (Exception ex)
            {
                Log.Info("Ini Get:" + ex.Message);
            }
            return def;
        }
        public static void Set(string file, string name, object value)
        {
            try
            {
                // A null value throws on ToString, and the exception is only logged.
                WritePrivateProfileString(section, name, value.ToString(), file);
            }
            catch (Exception ex)
            {
                Log.Info("Ini Set:" + ex.Message);
            }
        }
    }
    public class IniReader
    {
        string file = "";
        public IniReader([CallerFilePath] string caller = "")
        {
            // The INI path is the caller's source file path from compile time with its extension
            // changed; for example, C:\src\Foo.cs becomes C:\src\Foo.ini.
            file = System.IO.Path.ChangeExtension(caller, "ini");
        }
    }
}
