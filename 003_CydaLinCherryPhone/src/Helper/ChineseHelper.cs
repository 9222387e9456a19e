using System.Text;

namespace CydaLin.Cherry.Phone.Helper
{
    /// <summary>
    /// 汉字帮助类：判断汉字，取拼音首字母
    /// </summary>
    public static class ChineseHelper
    {
        private static Encoding gb2312;

        // GB2312 一级汉字按拼音排序，每个首字母的起始区位码（I、U、V 无汉字）
        private static readonly int[] areaCodes = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
        private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        public static bool IsCharChinese(char c)
        {
            return c >= 0x4E00 && c <= 0x9FA5;
        }

        /// <summary>
        /// 文本首字的拼音首字母（大写），英文字母转大写，其余返回 '#'
        /// </summary>
        public static char GetChineseSpelling(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return '#';
            }
            char c = text.Trim().Length > 0 ? text.Trim()[0] : ' ';
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
            {
                return char.ToUpperInvariant(c);
            }
            if (!IsCharChinese(c))
            {
                return '#';
            }
            if (gb2312 == null)
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                gb2312 = Encoding.GetEncoding("GB2312");
            }
            byte[] bytes = gb2312.GetBytes(c.ToString());
            if (bytes.Length < 2)
            {
                return '#';
            }
            int code = bytes[0] * 256 + bytes[1];
            for (int i = 0; i < letters.Length; i++)
            {
                if (code >= areaCodes[i] && code < areaCodes[i + 1])
                {
                    return letters[i];
                }
            }
            return '#';
        }
    }
}
