/*
 * Code-behind for a phone page with two folder lists; tapping an item in either list runs the
 * section view model's folder command with that item and then clears the selection. The
 * constructor shows an extra image only when the white skin is active. When the page leaves the
 * navigation journal, it resets the shared reader state and drops its data context.
 */
using Microsoft.Phone.Controls;

using CydaLin.Cherry.Service.Models;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Controls;

namespace CydaLin.Cherry.Phone
{
    public partial class ReaderClassifyPage : PhoneApplicationPage
    {
        public ReaderClassifyPage()
        {
            InitializeComponent();

            if (App.Settings.IsWhiteSkin())
            {
                imageUpSpan.Visibility = Visibility.Visible;
            }
        }

        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            ViewModelLocator.Instance.SectionCenterVM.ResetReader();
            DataContext = null;
            base.OnRemovedFromJournal(e);
        }

        ~ReaderClassifyPage()
        {
        }

        private void lbCydaLinReader_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex back to -1 below raises this event again; this early return
            // ignores that second call, and the reset lets the same folder be tapped again.
            if (lbCydaLinReader.SelectedIndex == -1)
            {
                return;
            }

            // The as cast yields null when the item is not a Folder, and that null is handed to
            // the command unchanged.
            var selected = lbCydaLinReader.SelectedItem as Folder;
            ViewModelLocator.Instance.SectionCenterVM.GoFolderSectionCommand.Execute(selected);
            lbCydaLinReader.SelectedIndex = -1;
        }

        private void lbGoogleReader_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbGoogleReader.SelectedIndex == -1)
            {
                return;
            }

            var selected = lbGoogleReader.SelectedItem as Folder;
            ViewModelLocator.Instance.SectionCenterVM.GoFolderSectionCommand.Execute(selected);
            lbGoogleReader.SelectedIndex = -1;
        }
    }
}
