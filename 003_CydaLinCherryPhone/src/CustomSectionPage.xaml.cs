/*
 * A page where the user types a search term and presses Enter to search in the result control of
 * the selected pivot item, using the section ID and type from the custom-section view model. When
 * the page leaves the journal, that shared view model is reset. The text box takes focus on load
 * and switches brushes as it gains and loses focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace CydaLin.Cherry.Phone
{
    public partial class CustomSectionPage : PhoneApplicationPage
    {
        public CustomSectionPage()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(CustomSectionPage_Loaded);
        }

        protected override void OnRemovedFromJournal(System.Windows.Navigation.JournalEntryRemovedEventArgs e)
        {
            // The view model comes from a shared locator instance, so it is reset here to keep
            // this page's state out of a later visit.
            ViewModelLocator.Instance.CustomSectionVM.Reset();
            base.OnRemovedFromJournal(e);
        }

        void CustomSectionPage_Loaded(object sender, RoutedEventArgs e)
        {
            phoneTxt.Focus();
        }

        private void phoneTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // When the view model rejects the text, Enter does nothing.
                if (ViewModelLocator.Instance.CustomSectionVM.IsCanSearch(phoneTxt.Text))
                {
                    // The search runs only in the control shown by the currently selected pivot
                    // item, which is made visible first.
                    var resultCtrl = (pivotResult.SelectedItem as PivotItem).Content as Controls.CustomResultControl;
                    resultCtrl.Visibility = Visibility.Visible;
                    string sectionId = ViewModelLocator.Instance.CustomSectionVM.GetSectionID();
                    // The type is passed as its integer value in string form.
                    string sectionType = ((int)ViewModelLocator.Instance.CustomSectionVM.GetCurrentType()).ToString();
                    resultCtrl.StartSearch(phoneTxt.Text, sectionId, sectionType);
                    // Moving focus to the page takes it off the text box, which runs
                    // phoneTxt_LostFocus and its brush change.
                    this.Focus();
                }
            }
        }

        private void phoneTxt_GotFocus(object sender, RoutedEventArgs e)
        {
            phoneTxt.Foreground = Application.Current.Resources["CherrySearchContentFocusedBrush"] as SolidColorBrush;
            // Selecting all lets new typing replace the previous term.
            phoneTxt.SelectAll();
        }

        private void phoneTxt_LostFocus(object sender, RoutedEventArgs e)
        {
            phoneTxt.Foreground = Application.Current.Resources["CherrySearchContentUnFocusedBrush"] as SolidColorBrush; ;
        }
    }
}
