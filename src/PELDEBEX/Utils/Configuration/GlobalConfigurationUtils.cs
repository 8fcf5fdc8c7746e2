using System.IO;
using System.Text;
using Microsoft.Extensions.Configuration;

namespace PELDEBEX.Utils.Configuration
{
    /// <summary>
    /// 全局配置
    /// </summary>
    public static class GlobalConfigurationUtils
    {
        /// <summary>
        /// 配置
        /// </summary>
        public static IConfiguration Configuration { get; private set; }

        /// <summary>
        /// 初始化配置
        /// </summary>
        /// <param name="settings"> JSON 格式的配置文本 </param>
        public static void InitConfiguration(string settings)
        {
            Configuration = new ConfigurationBuilder()
                .AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(settings)))
                .Build();
        }
    }
}
