namespace CydaLin.Cherry.OpenAPI
{
    public static class APIConstants
    {
        /// <summary>
        /// The app's own web site, without a trailing '/'.
        /// </summary>
        public static string CydaLinBaseUrl = "http://www.feedreader.example";
    }
}
