/*
 * Sets the working directory to the executable's folder, loads configuration and logging, then
 * hands one BackupService to the service control manager. Configuration and logging are set up
 * before the logger is created and before the service runs.
 */
using System;
using System.ServiceProcess;
using Microsoft.Extensions.Logging;
using ServiceHost;
using PELDEBEX.ServerCluster.Personal.Backup.Properties;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Configuration;
using PELDEBEX.Utils.LogProvider;

namespace Bootstrap
{
    /// <summary>
    /// 程序主入口
    /// </summary>
    class Program
    {
        #region 变量

        /// <summary>
        /// 日志管理器
        /// </summary>
        private static ILogger logger;

        #endregion

        /// <summary>
        /// Main
        /// </summary>
        static void Main()
        {
            // 设置当前路径
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Must come before CreateLogger, because logging is initialised inside this call.
            InitConfiguration();
            logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
            logger.LogInformation("当前系统位数:{0}", IntPtr.Size == 8 ? 64 : 32);
            // Blocks until the service stops.
            ServiceBase.Run(new ServiceBase[]
            {
                new BackupService()
            });
        }

        /// <summary>
        /// 初始化配置与日志
        /// </summary>
        private static void InitConfiguration()
        {
            // 初始化配置
            GlobalConfigurationUtils.InitConfiguration(Resources.AppSettings);
            // 初始化日志
            LogProviderUtils.InitLogging();
        }
    }
}
