using System;

namespace CydaLin.Cherry.OpenAPI
{
    public static class UrlTool
    {
        /// <summary>
        /// Value of name in a query such as "a=1&amp;b=2" (no '?'), URL-decoded; the name match
        /// ignores case. Null when absent.
        /// </summary>
        public static string QueryParameter(string query, string name)
        {
            foreach (string pair in query.Split('&', '#'))
            {
                int i = pair.IndexOf('=');
                if (i > 0 && string.Equals(pair.Substring(0, i).Trim(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return Uri.UnescapeDataString(pair.Substring(i + 1));
                }
            }
            return null;
        }
    }
}
