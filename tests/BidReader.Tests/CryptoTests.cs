/*
 * Checks the SM4 CBC helpers: byte and stream encryption with each padding style, streams that
 * return short reads, a wrong key, and file-to-file encryption. Most tests check that decryption
 * gives the original bytes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Utils.Crypto;
using Xunit;

namespace BidReader.Tests
{
    public class CryptoTests : TempDirTests
    {
        /// <summary>
        /// Key and IV are 16 bytes each, the SM4 block and key size; fixed bytes keep every cipher
        /// the same between runs.
        /// </summary>
        private static readonly byte[] Key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
        private static readonly byte[] IV = Enumerable.Range(100, 16).Select(i => (byte)i).ToArray();

        private static byte[] Data(int length)
        {
            // Values wrap at 256, so i=40 gives 280-256=24; the pattern repeats only every 256
            // bytes, so neighbouring blocks differ.
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7)).ToArray();
        }

        private static byte[] EncryptStream(byte[] plain, PaddingStyle style)
        {
            MemoryStream cipher = new MemoryStream();
            SM4.EncryptCBC(new MemoryStream(plain), cipher, Key, IV, style);
            return cipher.ToArray();
        }

        [Fact]
        public void BytesRoundTripAndMatchTheStreamWithPkcs7()
        {
            byte[] cipher = SM4.EncryptCBC(Data(20), Key, IV);
            // 20 bytes pad up to the next multiple of 16, giving 32.
            Assert.Equal(32, cipher.Length);
            Assert.Equal(Data(20), SM4.DecryptCBC(cipher, Key, IV));
            Assert.Equal(cipher, EncryptStream(Data(20), PaddingStyle.Pkcs7));
        }

        /// <summary>
        /// Four styles times five lengths make 20 cases; 0 and 16 need a whole block of padding, 15
        /// needs one byte, and 4096 and 4101 span many blocks.
        /// </summary>
        public static IEnumerable<object[]> PaddedLengths =>
            from style in new[] { PaddingStyle.Pkcs7, PaddingStyle.AnsiX923, PaddingStyle.Iso7816, PaddingStyle.Iso10126 }
            from length in new[] { 0, 15, 16, 4096, 4101 }
            select new object[] { style, length };

        [Theory]
        [MemberData(nameof(PaddedLengths))]
        public void StreamsRoundTripWithEachPadding(PaddingStyle style, int length)
        {
            byte[] cipher = EncryptStream(Data(length), style);
            // Every style adds 1 to 16 bytes: 15 gives 16, 16 gives 32, 0 gives 16 and 4101 gives
            // 4112.
            Assert.Equal((length / 16 + 1) * 16, cipher.Length);

            MemoryStream plain = new MemoryStream();
            SM4.DecryptCBC(new MemoryStream(cipher), plain, Key, IV, style);
            Assert.Equal(Data(length), plain.ToArray());
        }

        /// <summary>
        /// Hands out at most 1000 bytes a read, as a network stream may.
        /// </summary>
        private class TrickleStream : MemoryStream
        {
            public TrickleStream(byte[] data) : base(data)
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                // Capping count gives fewer bytes than asked, which the test expects the SM4
                // stream methods to keep reading past.
                return base.Read(buffer, offset, Math.Min(count, 1000));
            }
        }

        [Fact]
        public void StreamsThatReadShortRoundTripWhole()
        {
            byte[] cipher = EncryptStream(Data(10000), PaddingStyle.Pkcs7);
            MemoryStream trickled = new MemoryStream();
            // The overload without a style must give the same bytes as Pkcs7.
            SM4.EncryptCBC(new TrickleStream(Data(10000)), trickled, Key, IV);
            Assert.Equal(cipher, trickled.ToArray());

            MemoryStream plain = new MemoryStream();
            SM4.DecryptCBC(new TrickleStream(cipher), plain, Key, IV);
            Assert.Equal(Data(10000), plain.ToArray());
        }

        [Fact]
        public void AWrongKeyDoesNotGiveTheDataBack()
        {
            byte[] cipher = EncryptStream(Data(100), PaddingStyle.Pkcs7);
            MemoryStream plain = new MemoryStream();
            Exception error = Record.Exception(() => SM4.DecryptCBC(new MemoryStream(cipher), plain, Key.Reverse().ToArray(), IV));
            // A wrong key may throw on bad padding or may decrypt to other bytes, so either
            // outcome passes.
            Assert.True(error != null || !plain.ToArray().SequenceEqual(Data(100)));
        }

        [Fact]
        public void FilesRoundTrip()
        {
            File.WriteAllBytes(Path.Combine(Dir, "plain"), Data(5000));
            // The data goes from plain to cipher to back inside the test's temporary folder.
            SM4FileUtil.EncryptCBC(Path.Combine(Dir, "plain"), Path.Combine(Dir, "cipher"), Key, IV);
            SM4FileUtil.DecryptCBC(Path.Combine(Dir, "cipher"), Path.Combine(Dir, "back"), Key, IV);
            Assert.Equal(Data(5000), File.ReadAllBytes(Path.Combine(Dir, "back")));
        }
    }
}
