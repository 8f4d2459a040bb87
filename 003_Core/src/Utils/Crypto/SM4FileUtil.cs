/*
 * Encrypts or decrypts a whole file into another file with SM4 in CBC mode. It opens both paths as
 * file streams and hands them to SM4's stream methods with their default PKCS7 padding and
 * 4096-byte chunks.
 */
using System.IO;
using Core.Utils.Crypto;

namespace Core.Utils.Crypto
{
    public static class SM4FileUtil
    {
       
        #region CBC模式

        /// <summary>   
        /// CBC加密文件   
        /// </summary>   
        /// <param name="readPath">读取文件路径</param>   
        /// <param name="writePath">写文件路径</param>    
        public static void EncryptCBC(string readPath, string writePath, byte[] keybytes,byte[]ivbytes)
        {
            if (File.Exists(writePath))
            {
                File.Delete(writePath);
            }

            // The output is created before the input is opened, so a missing readPath leaves an
            // empty file at writePath. readPath and writePath must differ, because the same path
            // would be deleted before it is read.
            using (FileStream fsw = new FileStream(writePath, FileMode.Create))
            using (FileStream fs = new FileStream(readPath, FileMode.Open))
            {
                SM4.EncryptCBC(fs, fsw, keybytes, ivbytes);
            }
        }

        /// <summary>   
        /// CBC解密文件   
        /// </summary>   
        /// <param name="readPath">获取需要解密的文件路径</param>   
        /// <param name="writePath">解密保存的路径</param> 
        public static void DecryptCBC(string readPath, string writePath, byte[] keybytes, byte[] ivbytes)
        {
            if (File.Exists(writePath))
            {
                File.Delete(writePath);
            }

            using (FileStream fsw = new FileStream(writePath, FileMode.Create))
            using (FileStream fs = new FileStream(readPath, FileMode.Open))
            {
                SM4.DecryptCBC(fs, fsw, keybytes, ivbytes);
            }
        }

        #endregion
    }
}
