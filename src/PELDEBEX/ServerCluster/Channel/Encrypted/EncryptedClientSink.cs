/*
 * Puts AES encryption between the client's binary formatter and the TCP transport. The provider
 * wraps whatever sink its Next provider creates. The sink encrypts each serialized request before
 * handing it on and decrypts each reply before it goes back up. Synchronous calls do both in
 * ProcessMessage. Asynchronous calls split the work: AsyncProcessRequest encrypts, and
 * AsyncProcessResponse decrypts, which remoting reaches because the request pushed this sink onto
 * the stack.
 */
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace PELDEBEX.ServerCluster.Channel.Encrypted
{
    /// <summary>
    /// 创建客户端加密接收器
    /// </summary>
    internal class EncryptedClientSinkProvider : IClientChannelSinkProvider
    {
        public IClientChannelSinkProvider Next { get; set; }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            // Next must be set before the channel asks for a sink, or this throws
            // NullReferenceException.
            return new EncryptedClientSink(Next.CreateSink(channel, url, remoteChannelData));
        }
    }

    /// <summary>
    /// 加密请求，解密应答
    /// </summary>
    internal class EncryptedClientSink : IClientChannelSink
    {
        public EncryptedClientSink(IClientChannelSink next)
        {
            NextChannelSink = next;
        }

        public IClientChannelSink NextChannelSink { get; }

        public IDictionary Properties => null;

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
            out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            NextChannelSink.ProcessMessage(msg, requestHeaders, MessageCipher.Encrypt(requestStream), out responseHeaders, out responseStream);
            responseStream = MessageCipher.Decrypt(responseStream);
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            sinkStack.Push(this, null);
            NextChannelSink.AsyncProcessRequest(sinkStack, msg, headers, MessageCipher.Encrypt(stream));
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
        {
            sinkStack.AsyncProcessResponse(headers, MessageCipher.Decrypt(stream));
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
        {
            // Returning null makes the formatter serialize into its own stream, which then passes
            // through Encrypt.
            return null;
        }
    }
}
