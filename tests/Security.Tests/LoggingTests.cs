/*
 * Runs Bootstrap's private static InitConfiguration through reflection, then checks the levels the
 * resulting loggers report. This test's category should allow Information and above, and the
 * Microsoft.Extensions.Logging.LoggerFactory category only Warning and above.
 */
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;
using Xunit;

namespace Security.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void LoggersAfterBootstrapInitialisationHonourTheLevelsOfTheAppSettings()
        {
            typeof(Bootstrap.Program).GetMethod("InitConfiguration", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            var logger = AppLogger.CreateLogger(typeof(LoggingTests));
            var microsoftLogger = AppLogger.CreateLogger(typeof(LoggerFactory));

            Assert.False(logger.IsEnabled(LogLevel.Debug));
            Assert.True(logger.IsEnabled(LogLevel.Information));
            Assert.False(microsoftLogger.IsEnabled(LogLevel.Information));
            Assert.True(microsoftLogger.IsEnabled(LogLevel.Warning));
        }
    }
}
