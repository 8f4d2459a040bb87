/*
 * Names the block padding schemes a cipher may use, or none.
 */
namespace Core.Utils.Crypto
{
    /// <summary>
    /// 补码方式
    /// </summary>
    public enum PaddingStyle
    {
        None,
        Pkcs7,
        AnsiX923,
        Iso7816,
        Iso10126,
    }
}
