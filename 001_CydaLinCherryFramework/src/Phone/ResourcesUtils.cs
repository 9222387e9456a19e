using System.Windows;

namespace CydaLin.Cherry.Framework.Phone
{
    public static class ResourcesUtils
    {
        /// <summary>
        /// The application resource under key, or null.
        /// </summary>
        public static object GetResource(string key)
        {
            return Application.Current.Resources[key];
        }
    }
}
