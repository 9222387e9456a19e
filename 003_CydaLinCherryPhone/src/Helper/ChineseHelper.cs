/*
 * Gets the uppercase initial of a text's first character, for grouping or indexing. Latin letters
 * are uppercased directly. Hanzi are placed by comparing them against a table of boundary
 * characters in zh-CN sort order. Everything else maps to '#'.
 */
using System.Globalization;

namespace CydaLin.Cherry.Phone.Helper
{
    /// <summary>
    /// 汉字帮助类：判断汉字，取拼音首字母
    /// </summary>
    public static class ChineseHelper
    {
        // 按 zh-CN 的拼音排序规则，每个首字母下排在最前的字（I、U、V 无汉字）
        private const string firstChars = "阿丷嚓咑妸发旮哈丌咔垃呣嗯喔妑七呥仨他屲夕丫帀";
        /// <summary>
        /// Matches `firstChars` one for one, with 23 entries each, so index i gives the letter for
        /// boundary character i.
        /// </summary>
        private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
        private static readonly CompareInfo pinyinOrder = new CultureInfo("zh-CN").CompareInfo;

        public static bool IsCharChinese(char c)
        {
            // Covers only U+4E00 to U+9FA5, so ideographs outside this range count as non-Chinese.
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
            // Text made only of whitespace becomes ' ', which then falls through to '#'.
            char c = text.Trim().Length > 0 ? text.Trim()[0] : ' ';
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
            {
                return char.ToUpperInvariant(c);
            }
            if (!IsCharChinese(c))
            {
                return '#';
            }
            // The loop scans from Z down, and the first boundary that c sorts at or after wins;
            // for example, a character between 他 and 屲 yields 'T'.
            for (int i = letters.Length - 1; i >= 0; i--)
            {
                if (pinyinOrder.Compare(c.ToString(), firstChars[i].ToString()) >= 0)
                {
                    return letters[i];
                }
            }
            return '#';
        }
    }
}
