/*
 * Computes a checksum for a file through the Win32 MapFileAndCheckSum call in imagehlp.dll and
 * returns it as a decimal string, or null when the call fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
 

namespace Jp.Velrivan.Checker.Common.Reader
{
    public class HashFileReader
    {
        /// <summary>
        /// ファイルのハッシュ値を取得する。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>ファイルのハッシュ値</returns>
        public static string GetFileHash(string fileName)
        {
            // ファイルのハッシュ値格納変数
            uint headerSum = 0;
            uint checkSum = 0;

            // ファイルのハッシュ値取得(Win32API)
            if (HashFileReader.MapFileAndCheckSum(fileName, ref headerSum, ref checkSum) != 0)
            {
                // A nonzero status means the file could not be checksummed, and callers get null
                // instead of an exception.
                return null;
            }

            // Only the computed checksum is returned, and the header value is discarded.
            return checkSum.ToString();
        }

        // ファイルのハッシュ値取得(Win32API)
        [DllImport("imagehlp.dll")]
        private static extern UInt32 MapFileAndCheckSum(string fileName, ref uint headerSum, ref uint checkSum);
    }
}
