/*
 * Text helpers for truncation, Base64 encoding and validation of password, user name and email
 * input. Each validator returns false and writes a user-facing message into msg. On success it
 * returns true and leaves msg as it was.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace CydaLin.Cherry.Framework.Utils
{
    public static class TextUtils
    {
        /// <summary>
        /// Returns at most length characters from the start; null or empty input is returned
        /// unchanged, e.g. ("abcdef", 3) gives "abc".
        /// </summary>
        public static string SubString(string value, int length)
        {
            if (String.IsNullOrEmpty(value))
                return value;
            if (value.Length <= length)
                return value;
            return value.Substring(0, length);
        }

        /// <summary>
        /// Encodes the UTF-8 bytes, so "ab" (bytes 0x61 0x62) becomes "YWI=".
        /// </summary>
        public static string ToBase64String(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        public static bool IsValidPwd(string pwd, ref string msg)
        {
            if (string.IsNullOrEmpty(pwd))
            {
                msg = "密码不能为空";
                return false;
            }
            // Length must be 6 to 20 inclusive; there are no rules on character content.
            if (pwd.Length < 6 || pwd.Length > 20)
            {
                msg = "密码为6-20个字符";
                return false;
            }
            return true;
        }

        public static bool IsValidUserName(string userName,ref string msg)
        {
            // Requires at least 4 characters, with no upper limit.
            if (String.IsNullOrEmpty(userName) || userName.Length < 4)
            {
                msg = "用户名最少为四个字符";
                return false;
            }
            return true;
        }

        public static bool IsValidEmail(string email, ref string msg)
        {
            if (String.IsNullOrEmpty(email))
            {
                msg = "邮箱不能为空";
                return false;
            }
            string regexStr = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
            RegexOptions options = RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase | RegexOptions.Multiline;
            Regex reg = new Regex(regexStr, options);
            if (reg.IsMatch(email))
                return true;
            msg = "邮箱格式不正确";
            return false;
        }
    }
}
