/*
 * Reads the AppSettings string from the resources that ResourceManager finds for the Resources
 * type; a missing entry gives null.
 */
using System.Resources;

namespace PELDEBEX.ServerCluster.Personal.Backup.Properties
{
    /// <summary>
    /// 资源
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(Resources));

        /// <summary>
        /// 配置文本
        /// </summary>
        internal static string AppSettings => resourceManager.GetString("AppSettings");
    }
}
