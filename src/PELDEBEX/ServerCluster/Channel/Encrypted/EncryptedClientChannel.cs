using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace PELDEBEX.ServerCluster.Channel.Encrypted
{
    /// <summary>
    /// 加密的 TCP 客户端通道
    /// </summary>
    public static class EncryptedClientChannel
    {
        /// <summary>
        /// 注册通道：请求由二进制格式化器序列化后加密发出，应答解密后再反序列化
        /// </summary>
        /// <param name="name"> 通道名 </param>
        public static void RegisterEncryptedTcpChannel(string name)
        {
            Register(new Hashtable { ["name"] = name });
        }

        /// <summary>
        /// 注册带超时的通道
        /// </summary>
        /// <param name="name"> 通道名 </param>
        /// <param name="connectionTimeout"> 连接超时（毫秒） </param>
        /// <param name="timeout"> 调用超时（毫秒） </param>
        public static void RegisterEncryptedTcpChannel(string name, int connectionTimeout, int timeout)
        {
            Register(new Hashtable { ["name"] = name, ["connectionTimeout"] = connectionTimeout, ["timeout"] = timeout });
        }

        private static void Register(IDictionary properties)
        {
            var provider = new BinaryClientFormatterSinkProvider { Next = new EncryptedClientSinkProvider() };
            ChannelServices.RegisterChannel(new TcpClientChannel(properties, provider), false);
        }
    }
}
