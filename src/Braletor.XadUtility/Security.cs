/*
 * Hash and identifier helpers: GetFileMD5 streams a file through MD5 and returns 32 lowercase hex
 * characters, and GenerateStringID returns a new GUID as 32 hex digits without hyphens.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Braletor.XadUtility
{
    /// <summary>
    /// 摘要与唯一编码
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// 计算文件的MD5值（32位十六进制）
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static string GetFileMD5(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            {
                // FileShare.ReadWrite lets the file be hashed while another process still has it
                // open for writing; a missing file throws FileNotFoundException.
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // BitConverter gives "AB-0F-…"; dropping hyphens and lowering gives "ab0f…".
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
                }
            }
        }

        /// <summary>
        /// 生成全局唯一编码
        /// </summary>
        /// <returns></returns>
        public static string GenerateStringID()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
