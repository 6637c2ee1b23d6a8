using System;
using System.IO;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace SeviceLayer
{
    /// <summary>
    /// 日志: 按天写入 Log\LogInfo\yyyyMMdd.log (设备指令日志写入 yyyyMMdd_Com.log)
    /// </summary>
    public static class Log4NetService
    {
        private static readonly ILog logInfo = CreateLogger("LogInfo", "");
        private static readonly ILog logCom = CreateLogger("LogCom", "_Com");

        private static ILog CreateLogger(string name, string suffix)
        {
            Hierarchy repository = (Hierarchy)LogManager.GetRepository(typeof(Log4NetService).Assembly);
            RollingFileAppender appender = new RollingFileAppender();
            appender.File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "LogInfo") + Path.DirectorySeparatorChar;
            appender.AppendToFile = true;
            appender.StaticLogFileName = false;
            appender.RollingStyle = RollingFileAppender.RollingMode.Date;
            appender.DatePattern = "yyyyMMdd'" + suffix + ".log'";
            appender.Encoding = Encoding.UTF8;
            appender.LockingModel = new FileAppender.MinimalLock();
            appender.Layout = new PatternLayout("%date{yyyy-MM-dd HH:mm:ss,fff} %message%newline");
            appender.ActivateOptions();
            Logger logger = (Logger)repository.GetLogger(name);
            logger.AddAppender(appender);
            logger.Level = Level.All;
            logger.Additivity = false;
            repository.Configured = true;
            return LogManager.GetLogger(typeof(Log4NetService).Assembly, name);
        }

        /// <summary>
        /// 写运行日志
        /// </summary>
        public static void NotesToFile(string msg, int type = 0)
        {
            try { logInfo.Info(msg); } catch { }
        }

        /// <summary>
        /// 写设备指令日志
        /// </summary>
        public static void NotesToFile2(string msg)
        {
            try { logCom.Info(msg); } catch { }
        }

        /// <summary>
        /// 写电子秤通讯日志, 日志开关为"1"时才写
        /// </summary>
        public static void NotesToFile3(string msg, string logFlag)
        {
            if (logFlag == "1") NotesToFile2(msg);
        }
    }
}
