/*
 * Pad and Unpad are the two directions of the same layouts, chosen by PaddingStyle. Pad appends
 * the bytes that the style prescribes, and Unpad reads the length back from the end of the data,
 * checks the bytes it can check and cuts them off. An Iso10126 filler comes from a shared
 * cryptographic random generator.
 */
using System;
using System.Security.Cryptography;

namespace Core.Utils.Crypto
{
    /// <summary>
    /// Block padding for each PaddingStyle. Every style but None always adds 1 to blockSize bytes, so a
    /// whole block is added to data that already fills its blocks; None fills the last block with
    /// zeros and cannot be taken off again.
    /// </summary>
    public static class Padding
    {
        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();

        public static byte[] Pad(byte[] data, int blockSize, PaddingStyle paddingStyle)
        {
            // For example, with blockSize 16, 20 bytes need 12 more and 32 bytes get 16, a whole
            // extra block.
            int count = blockSize - data.Length % blockSize;
            if (paddingStyle == PaddingStyle.None)
            {
                // Only None may add nothing: for 32 bytes, 16 % 16 is 0, and for 20 bytes it still
                // adds 12.
                count %= blockSize;
            }
            // The new tail starts as zeros, so AnsiX923 and Iso7816 only have to set a single
            // byte.
            byte[] padded = new byte[data.Length + count];
            Array.Copy(data, padded, data.Length);
            switch (paddingStyle)
            {
                case PaddingStyle.Pkcs7:
                    for (int i = data.Length; i < padded.Length; i++)
                    {
                        // Every padding byte holds the count, so 12 bytes of padding are twelve
                        // bytes of value 12.
                        padded[i] = (byte)count;
                    }
                    break;
                case PaddingStyle.AnsiX923:
                    // The padding is zeros, with the count in the very last byte.
                    padded[padded.Length - 1] = (byte)count;
                    break;
                case PaddingStyle.Iso7816:
                    // A 0x80 marker is followed by zeros up to the end of the block.
                    padded[data.Length] = 0x80;
                    break;
                case PaddingStyle.Iso10126:
                    // count is at least 1 here, so count-1 random bytes fit before the count byte
                    // at the end.
                    byte[] random = new byte[count - 1];
                    Random.GetBytes(random);
                    Array.Copy(random, 0, padded, data.Length, random.Length);
                    padded[padded.Length - 1] = (byte)count;
                    break;
            }
            return padded;
        }

        /// <summary>
        /// Throws CryptographicException when the end of data is not padding of this style, as with a
        /// wrong key.
        /// </summary>
        public static byte[] Unpad(byte[] data, int blockSize, PaddingStyle paddingStyle)
        {
            if (paddingStyle == PaddingStyle.None)
            {
                // Any zero fill stays in place, because nothing records how much of it was added.
                return data;
            }
            int count;
            if (paddingStyle == PaddingStyle.Iso7816)
            {
                int marker = data.Length - 1;
                // The scan walks back over the trailing zeros to the marker.
                while (marker >= 0 && data[marker] == 0)
                {
                    marker--;
                }
                if (marker < 0 || data[marker] != 0x80)
                {
                    throw new CryptographicException("Invalid ISO 7816 padding.");
                }
                // For example, 20 data bytes, then 0x80, then 11 zeros in 32 bytes put the marker
                // at index 20, so the count is 12.
                count = data.Length - marker;
            }
            else
            {
                // The other styles keep the count in the last byte. Empty data gives 0, which the
                // range check below rejects.
                count = data.Length == 0 ? 0 : data[data.Length - 1];
            }
            // The count must lie between 1 and blockSize and must fit in the data, as a wrong key
            // usually breaks.
            if (count < 1 || count > blockSize || count > data.Length)
            {
                throw new CryptographicException("Invalid padding length.");
            }
            // Pkcs7 bytes must all equal the count and AnsiX923 bytes must be zero. Iso10126
            // filler is random and cannot be checked. For Iso7816 the scan above has already
            // proved the bytes are zeros.
            for (int i = data.Length - count; i < data.Length - 1; i++)
            {
                if ((paddingStyle == PaddingStyle.Pkcs7 && data[i] != count) || (paddingStyle == PaddingStyle.AnsiX923 && data[i] != 0))
                {
                    throw new CryptographicException("Invalid padding bytes.");
                }
            }
            // Everything before the padding is kept.
            byte[] unpadded = new byte[data.Length - count];
            Array.Copy(data, unpadded, unpadded.Length);
            return unpadded;
        }
    }
}
