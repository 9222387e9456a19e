/*
 * Code-behind for a page showing the statuses of one topic through the shared TopicDetailsVM, with
 * App.Session carrying the current section and status between pages. Arrival builds a section from
 * the query string if the session has none, then loads the topic; removal from the journal saves
 * status and resets the view model. Choosing a status opens ContentPage at its position, and the
 * back key sets the session section for the page being returned to.
 */
using System;
using System.ComponentModel;
using System.Linq;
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
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.Helper;

namespace CydaLin.Cherry.Phone
{
    public partial class TopicDetailPage: PhoneApplicationPage
    {
        #region Constructor

        public TopicDetailPage()
        {
            InitializeComponent();
        }

        ~TopicDetailPage()
        {
        }
        #endregion

        #region Page Event

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The section is built from the SectionID parameter only when the session has none,
            // and its section type is always set to the same value.
            if (App.Session.CurrentSection == null && NavigationContext.QueryString.ContainsKey("SectionID"))
            {
                App.Session.CurrentSection = new Section
                {
                    SectionID = NavigationContext.QueryString["SectionID"].ToString(),
                    SectionType = "32"
                };
            }

            ViewModelLocator.Instance.TopicDetailsVM.LoadCurrentTopic();
            CydaLin.Cherry.Phone.Core.StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }

        protected override void OnRemovedFromJournal(JournalEntryRemovedEventArgs e)
        {
            ViewModelLocator.Instance.TopicDetailsVM.SaveStatus();
            ViewModelLocator.Instance.TopicDetailsVM.ReSet();
            base.OnRemovedFromJournal(e);
        }

        #endregion

        #region Event Handler

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // A substring test on the previous page's source: any path containing SectionPage.xaml
            // restores the first user section that IsDailyHotSection accepts, or null if there is
            // none; every other source clears the section.
            if (NavigationHelper.GetLastPageSource(this).Contains("SectionPage.xaml"))
            {
                App.Session.CurrentSection = Helper.UserSectionHelper.Instance.UserSections.FirstOrDefault(item => SectionHelper.IsDailyHotSection(item));
            }
            else
            {
                App.Session.CurrentSection = null;
            }
            base.OnBackKeyPress(e);
        }

        private void lbTopicStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbTopicStatus.SelectedIndex == -1)
            {
                return;
            }

            Status status = lbTopicStatus.SelectedItem as Status;
            // An item flagged IsFirst does not navigate. The index passed on is one less than the
            // list position, so selecting position 3 sends index=2 along with the full
            // TopicStatuses list in the session.
            if (status != null && !status.IsFirst)
            {
                App.Session.CurrentStatus = status;
                App.Session.CurrentSectionStatuses = ViewModelLocator.Instance.TopicDetailsVM.TopicStatuses;
                int index = lbTopicStatus.SelectedIndex - 1;
                this.NavigationService.Navigate(new Uri(String.Format("/ContentPage.xaml?index={0}", index), UriKind.Relative));
            }
            // Reset after every pick so the same status can be chosen again.
            lbTopicStatus.SelectedIndex = -1;
        }

        #endregion
    }
}
