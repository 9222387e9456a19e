using System;
using System.Security.Cryptography;
using System.Text;

namespace CydaLin.Cherry.Framework.Utils
{
    /// <summary>
    /// MD5 摘要。
    /// </summary>
    public static class CherryMD5Core
    {
        /// <summary>
        /// MD5 of the UTF-8 text as 32 upper-case hex digits.
        /// </summary>
        public static string GetHashString(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }
    }
}
