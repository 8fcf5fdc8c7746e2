/*
 * Creates loggers from the factory that LogProviderUtils.InitLogging sets up. Before that,
 * NullLoggerFactory hands out loggers that discard every entry, and they keep doing so afterwards.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using PELDEBEX.Utils.LogProvider;

namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class AppLogger
    {
        /// <summary>
        /// 创建日志；日志初始化之前创建的日志不输出
        /// </summary>
        /// <param name="type"> 类型 </param>
        public static ILogger CreateLogger(Type type)
        {
            return (LogProviderUtils.LoggerFactory ?? NullLoggerFactory.Instance).CreateLogger(type);
        }
    }
}
