namespace CydaLin.Cherry.Framework.Utils
{
    public static class HashProivder
    {
        /// <summary>
        /// MD5 of the UTF-8 text as lower-case hex.
        /// </summary>
        public static string Md5(string input)
        {
            return CherryMD5Core.GetHashString(input).ToLower();
        }
    }
}
