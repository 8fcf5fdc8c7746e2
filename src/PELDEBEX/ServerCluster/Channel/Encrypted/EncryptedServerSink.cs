/*
 * Mirrors the client sink on the server: incoming bytes are decrypted before the binary formatter
 * deserializes them, and the formatter's reply is encrypted before the transport sends it. The
 * provider wraps the sink made by its Next provider and adds no channel data. The sink stays on
 * the sink stack only while a reply is still pending. That way an asynchronous reply also passes
 * through Encrypt in AsyncProcessResponse.
 */
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace PELDEBEX.ServerCluster.Channel.Encrypted
{
    /// <summary>
    /// 创建服务端加密接收器
    /// </summary>
    internal class EncryptedServerSinkProvider : IServerChannelSinkProvider
    {
        public IServerChannelSinkProvider Next { get; set; }

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            return new EncryptedServerSink(Next.CreateSink(channel));
        }

        public void GetChannelData(IChannelDataStore channelData)
        {
        }
    }

    /// <summary>
    /// 解密请求，加密应答
    /// </summary>
    internal class EncryptedServerSink : IServerChannelSink
    {
        public EncryptedServerSink(IServerChannelSink next)
        {
            NextChannelSink = next;
        }

        public IServerChannelSink NextChannelSink { get; }

        public IDictionary Properties => null;

        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream,
            out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            sinkStack.Push(this, null);
            var processing = NextChannelSink.ProcessMessage(sinkStack, requestMsg, requestHeaders, MessageCipher.Decrypt(requestStream),
                out responseMsg, out responseHeaders, out responseStream);
            // An asynchronous reply comes back through AsyncProcessResponse, so this sink stays on the stack.
            if (processing != ServerProcessing.Async)
            {
                // Complete and OneWay results are finished here, so the sink leaves the stack
                // before returning.
                sinkStack.Pop(this);
            }
            // Only a Complete result carries a reply stream to encrypt; OneWay has none, and Async
            // delivers its reply later through AsyncProcessResponse.
            if (processing == ServerProcessing.Complete)
            {
                responseStream = MessageCipher.Encrypt(responseStream);
            }
            return processing;
        }

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            sinkStack.AsyncProcessResponse(msg, headers, MessageCipher.Encrypt(stream));
        }

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
        {
            return null;
        }
    }
}
