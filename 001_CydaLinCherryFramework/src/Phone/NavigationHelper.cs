using System.Linq;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace CydaLin.Cherry.Framework.Phone
{
    public static class NavigationHelper
    {
        public static void ClearBackStack(PhoneApplicationPage page)
        {
            while (page.NavigationService.CanGoBack)
            {
                page.NavigationService.RemoveBackEntry();
            }
        }

        /// <summary>
        /// Empties the back stack, so the back press being handled leaves the app.
        /// </summary>
        public static void Quit(PhoneApplicationPage page)
        {
            ClearBackStack(page);
        }

        /// <summary>
        /// The source of the page that back would return to, or "" when there is none.
        /// </summary>
        public static string GetLastPageSource(PhoneApplicationPage page)
        {
            JournalEntry entry = page.NavigationService.BackStack.FirstOrDefault();
            return entry == null ? string.Empty : entry.Source.ToString();
        }
    }
}
