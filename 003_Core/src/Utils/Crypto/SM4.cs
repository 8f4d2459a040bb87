/*
 * Encrypts and decrypts with SM4 in CBC mode through BouncyCastle, either as whole byte arrays or
 * as streams processed in fixed-size chunks. The byte-array methods let the library cipher add and
 * strip PKCS7 padding. The stream methods run an unpadded cipher and pad or unpad the final chunk
 * themselves through Padding, so the paddingStyle argument applies. ReadFull keeps every chunk
 * full until the input ends, and the stream loops rely on this to recognise the last chunk.
 */
using System;
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace Core.Utils.Crypto
{
    /// <summary>
    /// SM4
    /// </summary>
    public static class SM4
    {
        /// <summary>
        /// SM4 uses a 128-bit key and 128-bit blocks, so the key, the IV and each block are 16
        /// bytes.
        /// </summary>
        public const int KEY_SIZE = 16;
        public const int IV_SIZE = 16;
        public const int BLOCK_SIZE = 16;

        #region SM4/CBC/PKCS7Padding

        /// <summary>
        /// CBC 加密
        /// </summary>
        public static byte[] EncryptCBC(byte[] data, byte[] key, byte[] iv)
        {
            // With PKCS7, the output is always longer than the input, rounded up to the next 16:
            // 20 bytes become 32, and 16 become 32.
            IBufferedCipher cipher = CipherUtilities.GetCipher("SM4/CBC/PKCS7Padding");
            ParametersWithIV keyParamWithIV = new ParametersWithIV(new KeyParameter(key), iv);
            cipher.Init(true, keyParamWithIV);
            return cipher.DoFinal(data);
        }

        /// <summary>
        /// CBC 加密
        /// </summary>
        public static void EncryptCBC(Stream input, Stream output, byte[] key, byte[] iv, PaddingStyle paddingStyle = PaddingStyle.Pkcs7, Action<int> notifyProgression = null, int bufferSize = 4096)
        {
            // This cipher does no padding of its own, so the tail chunk is padded by hand below.
            IBufferedCipher cipher = new BufferedBlockCipher(new CbcBlockCipher(new SM4Engine()));
            ParametersWithIV keyParamWithIV = new ParametersWithIV(new KeyParameter(key), iv);
            cipher.Init(true, keyParamWithIV);
            bool paddingIsDone = false;
            int inLength;
            byte[] inBuffer = new byte[bufferSize];
            byte[] cacheBuffer = new byte[bufferSize];

            do
            {
                inLength = ReadFull(input, inBuffer);
                // A full chunk is encrypted as is. With the default 4096, a multiple of 16, it
                // yields exactly 4096 bytes.
                if (inLength == bufferSize)
                {
                    cipher.ProcessBytes(inBuffer, cacheBuffer, 0);
                    output.Write(cacheBuffer, 0, inLength);
                }
                else if (inLength > 0)
                {
                    byte[] data = new byte[inLength];
                    Array.Copy(inBuffer, 0, data, 0, inLength);
                    // Only a short chunk can be the last one, so padding goes on here: a 10-byte
                    // tail becomes 16 bytes of ciphertext.
                    byte[] paddedData = Padding.Pad(data, BLOCK_SIZE, paddingStyle);
                    cipher.ProcessBytes(paddedData, cacheBuffer, 0);
                    output.Write(cacheBuffer, 0, paddedData.Length);
                    paddingIsDone = true;
                }

                if (notifyProgression != null && inLength > 0)
                {
                    notifyProgression(inLength);
                };
            }
            while (inLength == bufferSize);

            // Input that ends on a chunk boundary, or that is empty, has not been padded yet. A
            // padding block built from an empty tail is encrypted instead.
            if (!paddingIsDone)
            {
                //追加一块16byte的缓存
                inBuffer = new byte[0];
                byte[] data = Padding.Pad(inBuffer, BLOCK_SIZE, paddingStyle);
                cipher.ProcessBytes(data, cacheBuffer, 0);
                output.Write(cacheBuffer, 0, data.Length);
            }
        }

        /// <summary>
        /// CBC 解密
        /// </summary>
        public static byte[] DecryptCBC(byte[] data, byte[] key, byte[] iv)
        {
            IBufferedCipher cipher = CipherUtilities.GetCipher("SM4/CBC/PKCS7Padding");
            ParametersWithIV keyParamWithIV = new ParametersWithIV(new KeyParameter(key), iv);
            cipher.Init(false, keyParamWithIV);
            return cipher.DoFinal(data);
        }


        /// <summary>
        /// CBC 解密
        /// </summary>
        public static void DecryptCBC(Stream input, Stream output, byte[] key, byte[] iv, PaddingStyle paddingStyle = PaddingStyle.Pkcs7, Action<int> notifyProgression = null, int bufferSize = 4096)
        {
            IBufferedCipher cipher = new BufferedBlockCipher(new CbcBlockCipher(new SM4Engine()));
            ParametersWithIV keyParamWithIV = new ParametersWithIV(new KeyParameter(key), iv);
            cipher.Init(false, keyParamWithIV);
            // Holds the plaintext of the last full chunk, since only a later read shows whether
            // that chunk was the final one carrying the padding.
            byte[] lastData = null;

            int inLength;
            byte[] inBuffer = new byte[bufferSize];
            byte[] outBuffer = new byte[bufferSize];
            do
            {
                inLength = ReadFull(input, inBuffer);
                if (inLength > 0)
                {
                    // Another read returned data, so the held chunk was not the last and goes out
                    // unchanged.
                    if (lastData != null)
                    {
                        output.Write(lastData, 0, lastData.Length);
                        lastData = null;
                    }

                    if (inLength == bufferSize)
                    {
                        cipher.ProcessBytes(inBuffer, outBuffer, 0);
                        lastData = new byte[inLength];
                        Array.Copy(outBuffer, 0, lastData, 0, inLength);
                    }
                    else
                    {
                        // A short chunk ends the ciphertext, so it is unpadded at once. For 4112
                        // bytes, the first 4096 are held, written when the 16-byte tail arrives,
                        // and then the tail is unpadded.
                        outBuffer = new byte[inLength];
                        byte[] data = new byte[inLength];
                        Array.Copy(inBuffer, 0, data, 0, inLength);
                        cipher.ProcessBytes(data, outBuffer, 0);
                        byte[] unpaddedData = Padding.Unpad(outBuffer, BLOCK_SIZE, paddingStyle);
                        output.Write(unpaddedData, 0, unpaddedData.Length);
                    }

                    if (notifyProgression != null)
                    {
                        notifyProgression(inLength);
                    };
                }
                else
                {
                    // The input ended on a chunk boundary, so the held chunk is the final one and
                    // is unpadded here. For 8192 bytes, the second chunk is unpadded here. Empty
                    // input writes nothing.
                    if (lastData != null)
                    {
                        byte[] unpaddedData = Padding.Unpad(lastData, BLOCK_SIZE, paddingStyle);
                        output.Write(unpaddedData, 0, unpaddedData.Length);
                    }
                }
            }
            while (inLength == bufferSize);
        }

        #endregion

        /// <summary>
        /// Reads until the buffer is full or the input ends, so that only the last read comes up
        /// short.
        /// </summary>
        private static int ReadFull(Stream input, byte[] buffer)
        {
            int length = 0;
            int read;
            // Stream.Read may return fewer bytes than asked before the end, so reading continues
            // at the advancing offset until the buffer is full or Read returns 0.
            while (length < buffer.Length && (read = input.Read(buffer, length, buffer.Length - length)) > 0)
            {
                length += read;
            }
            return length;
        }
    }
}
