/*
 * Holds fixed SM4 settings as compile-time constants.
 */
namespace Core.Utils.Crypto
{
    public static class Sm4Define
    {
        public const int segmentSize = 1 << 15;
        /// <summary>
        /// Equals 32767, with all 15 low bits set, because the segment size is a power of two.
        /// </summary>
        public const int segmentSizeSub1 = segmentSize - 1;
        public const bool encryptHeader = false;
    }
}
