using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace PELDEBEX.ServerCluster.Channel.Encrypted
{
    /// <summary>
    /// 加密的 TCP 服务端通道
    /// </summary>
    public static class EncryptedServerChannel
    {
        /// <summary>
        /// 注册通道：请求先解密再交给二进制格式化器，应答加密后发出
        /// </summary>
        /// <param name="name"> 通道名 </param>
        /// <param name="port"> 端口 </param>
        public static void RegisterEncryptedTcpChannel(string name, int port)
        {
            IDictionary properties = new Hashtable { ["name"] = name, ["port"] = port };
            var provider = new EncryptedServerSinkProvider { Next = new BinaryServerFormatterSinkProvider() };
            ChannelServices.RegisterChannel(new TcpServerChannel(properties, provider), false);
        }
    }
}
