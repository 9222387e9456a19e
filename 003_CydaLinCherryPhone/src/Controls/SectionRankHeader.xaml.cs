/*
 * Header for the section ranking list. Its two radio buttons switch
 * SectionCenterVM.IsCydaLinTotalRank between the total ranking (true) and the new list (false).
 * The up image is shown only under the white skin.
 */
using System.Windows;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class SectionRankHeader
    {
        public SectionRankHeader()
        {
            InitializeComponent();
            if (App.Settings.IsWhiteSkin())
                imageUp.Visibility = Visibility.Visible;
        }

        private void radioBtnAllList_Checked(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Instance.SectionCenterVM.IsCydaLinTotalRank = true;
        }

        private void radioBtnNewList_Checked(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Instance.SectionCenterVM.IsCydaLinTotalRank = false;
        }
    }
}
