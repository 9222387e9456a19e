/*
 * A section row for the news ranking list that only changes the background, alternating light and
 * deep stripes according to the section's position in SectionCenterVM.AllSectionRank.News, and
 * leaving it unchanged while that ranking or its News list is null. An index of -1, for a section
 * not in the list, is odd under % 2 and gets the deep brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.Controls
{
    public class NewsSectionItem : SectionItem
    {
        protected override void UpdateBg()
        {
           

            if (ViewModelLocator.Instance.SectionCenterVM.AllSectionRank == null || ViewModelLocator.Instance.SectionCenterVM.AllSectionRank.News == null)
            {
                return;
            }

            var index = ViewModelLocator.Instance.SectionCenterVM.AllSectionRank.News.IndexOf(Data);

            if (index % 2 == 0)
            {
                canvasContent.Background = Application.Current.Resources["CherryShareLightBrush"] as SolidColorBrush;
            }
            else
            {
                canvasContent.Background = Application.Current.Resources["CherryShareDeepBrush"] as SolidColorBrush;
            }

        }

        ~NewsSectionItem()
        {
        }
    }
}
