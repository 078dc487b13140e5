/*
 * Packs a folder into a password-protected zip with SharpZipLib's FastZip, then reports through
 * the optional log callback.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace Braletor.XadUtility
{
    /// <summary>
    /// Xad文件（加密的zip压缩包）处理
    /// </summary>
    public static class XadHelper
    {
        /// <summary>
        /// 把目录压缩成加密的压缩文件
        /// </summary>
        /// <param name="sourceFolder">待压缩目录</param>
        /// <param name="targetFile">压缩文件路径</param>
        /// <param name="level">压缩级别（0-9）</param>
        /// <param name="recurse">是否包含子目录</param>
        /// <param name="password">压缩文件密码</param>
        /// <param name="log">日志输出</param>
        public static void CompressDirectory(string sourceFolder, string targetFile, int level, bool recurse, string password, Action<string> log)
        {
            FastZip fastZip = new FastZip();
            // The int maps directly onto Deflater.CompressionLevel, so 0 stores entries without
            // compression and 9 compresses most.
            fastZip.CompressionLevel = (Deflater.CompressionLevel)level;
            // With a password set, FastZip encrypts each entry, so reading the archive then
            // requires that password.
            fastZip.Password = password;
            // The null file filter takes every file; with recurse false only files directly inside
            // sourceFolder are packed.
            fastZip.CreateZip(targetFile, sourceFolder, recurse, null);
            // The null-conditional call lets callers pass null for log.
            log?.Invoke("压缩完成：" + sourceFolder + " -> " + targetFile);
        }
    }
}
