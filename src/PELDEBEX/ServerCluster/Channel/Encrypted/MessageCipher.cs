/*
 * Encrypts and decrypts whole channel messages with AES under one key, which both ends derive by
 * hashing the same fixed text. Each encrypted message is the fresh random IV that Aes.Create
 * supplies, followed by the ciphertext.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PELDEBEX.ServerCluster.Channel.Encrypted
{
    /// <summary>
    /// AES 加解密通道消息；每条消息以随机 IV 开头，密钥由通道两端共同持有
    /// </summary>
    internal static class MessageCipher
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("PELDEBEX.ServerCluster.Channel.Encrypted"));

        internal static Stream Encrypt(Stream plain)
        {
            var data = ReadAll(plain);
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(Key, aes.IV))
            {
                var output = new MemoryStream();
                output.Write(aes.IV, 0, aes.IV.Length);
                // PKCS7 padding rounds up to whole 16-byte blocks: 20 plain bytes give 32 cipher
                // bytes, or 48 with the IV.
                var cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                output.Write(cipher, 0, cipher.Length);
                output.Position = 0;
                return output;
            }
        }

        internal static Stream Decrypt(Stream cipher)
        {
            var data = ReadAll(cipher);
            using (var aes = Aes.Create())
            {
                // BlockSize is 128 bits, so the first 16 bytes are the IV; a shorter message makes
                // Array.Copy throw.
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                using (var decryptor = aes.CreateDecryptor(Key, iv))
                {
                    return new MemoryStream(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }

        private static byte[] ReadAll(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            return buffer.ToArray();
        }
    }
}
