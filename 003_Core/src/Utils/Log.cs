/*
 * Static log4net wrapper: on first use, each call configures logging from log4net.config in the
 * application base folder, then writes to one named logger.
 */
using log4net;
using log4net.Config;
using System;
using System.Windows;

namespace Core.Utils
{
    public class Log : System.Windows.Application
    {
        //使用log4net库，这里悄悄地定义logger成员。
        public static ILog log;
        /// <summary>
        /// Calling Init again reloads the file and fetches the same named logger.
        /// </summary>
        public static void Init()
        {
            //从程序目录下的log4net.config读取配置。
            XmlConfigurator.Configure(new System.IO.FileInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
            //创建ILog实例。
            log = LogManager.GetLogger("BidLogger"); 
        }
        public static void Info(object message, Exception exception = null)
        {
            if (log == null)
            {
                Init();
            }
            log.Info(message, exception);
        }
        public static void Warn(object message, Exception exception = null)
        {
            if (log == null)
            {
                Init();
            }
            log.Warn(message, exception);
        }
        /// <summary>
        /// Unlike Info and Warn, which accept any object, Error takes a string message.
        /// </summary>
        public static void Error(string message, System.Exception ex = null)
        {
            if (log == null)
            {
                Init();
            }
            log.Error(message, ex);
        }
    }
}
