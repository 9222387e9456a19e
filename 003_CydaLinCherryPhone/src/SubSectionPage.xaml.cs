/*
 * Code-behind for a page listing sub-sections from the shared SectionCenterVM. The list box is
 * built in code: for the user's own sections it is a reorderable list whose selection adds leaf
 * sections through UserSectionHelper, otherwise a plain list with another item template. Each
 * arrival refreshes the sub-sections, and removal from the journal resets them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Framework.Phone;
using System.Windows.Data;
using CydaLin.Cherry.Phone.Helper;

namespace CydaLin.Cherry.Phone
{
    public partial class SubSectionPage: PhoneApplicationPage
    {
        #region Constructor

        public SubSectionPage()
        {
            InitializeComponent();
            InitializeLB();
        }

        ~SubSectionPage()
        {
        }

        private void InitializeLB()
        {
            // One binding serves either list, binding ItemsSource to SubSections on the view model
            // in two-way mode.
            Binding binding = new Binding("SubSections")
            {
                Source = ViewModelLocator.Instance.SectionCenterVM,
                Mode = BindingMode.TwoWay
            };

            // The list type is chosen once, at construction, from CurrentSubSectionType, so that
            // value must be set before the page is created.
            if (ViewModelLocator.Instance.SectionCenterVM.CurrentSubSectionType == ViewModels.SubSectionType.MySection)
            {
                // The reorderable list gets a top margin of -18 and is the only one given a
                // selection handler.
                lbSubSection = new CydaLin.Cherry.Controls.ReorderListBox()
                {
                    IsReorderEnabled = true,
                    Margin=new Thickness(0, -18, 0, 0),
                };
                lbSubSection.SelectionChanged += new SelectionChangedEventHandler(lbMySections_SelectionChanged);
                lbSubSection.ItemTemplate = Application.Current.Resources["MySectionTemplate"] as DataTemplate;
                lbSubSection.SetBinding(ListBox.ItemsSourceProperty, binding);
            }
            else
            {
                lbSubSection = new ListBox();
                lbSubSection.ItemTemplate = Application.Current.Resources["SubSectionsItemTemplate"] as DataTemplate;
                lbSubSection.SetBinding(ListBox.ItemsSourceProperty, binding);
            }
            this.spContent.Children.Add(lbSubSection);
        }

        #endregion

        #region

        ListBox lbSubSection;

        /// <summary>
        /// Only sections with no sub-sections, null or empty, are passed to SetUserSection; the
        /// selection is reset to -1 either way so the same row can be chosen again.
        /// </summary>
        void lbMySections_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbSubSection == null || lbSubSection.SelectedIndex == -1)
            {
                return;
            }

            Section section = lbSubSection.SelectedItem as Section;
            if (section.SubSections == null || section.SubSections.Count == 0)
            {
                UserSectionHelper.Instance.SetUserSection(section);
            }
            lbSubSection.SelectedIndex = -1;
        }
        #endregion

        #region override

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            ViewModelLocator.Instance.SectionCenterVM.RefreshSubSection();

            base.OnNavigatedTo(e);
        }

        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            // Clears the data context and resets the view model's sub-section state when the page
            // leaves the journal.
            this.DataContext = null;
            ViewModelLocator.Instance.SectionCenterVM.ResetSubSection();
            base.OnRemovedFromJournal(e);
        }
        #endregion
    }
}
