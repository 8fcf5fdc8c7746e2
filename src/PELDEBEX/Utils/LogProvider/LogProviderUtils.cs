/*
 * Builds the process-wide logger factory from the "Logging" section of the global configuration,
 * writing to the console. GlobalConfigurationUtils.InitConfiguration must run first, or GetSection
 * is called on a null configuration and throws.
 */
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Configuration;

namespace PELDEBEX.Utils.LogProvider
{
    /// <summary>
    /// 日志提供者
    /// </summary>
    public static class LogProviderUtils
    {
        /// <summary>
        /// 日志工厂
        /// </summary>
        public static ILoggerFactory LoggerFactory { get; private set; }

        /// <summary>
        /// 按配置的 "Logging" 节初始化日志，输出到控制台
        /// </summary>
        public static void InitLogging()
        {
            LoggerFactory = Microsoft.Extensions.Logging.LoggerFactory.Create(builder => builder
                .AddConfiguration(GlobalConfigurationUtils.Configuration.GetSection("Logging"))
                .AddConsole());
        }
    }
}
