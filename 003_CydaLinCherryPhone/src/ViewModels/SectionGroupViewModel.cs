/*
 * Shows the subsections of the section held in App.Session.CurrentSection. When one is picked, it
 * becomes the current section, a behavior entry with the current timestamp is recorded, and the
 * app navigates to the section page. Initialize has to run after the session section is set. If it
 * is null, the title and list keep their old values.
 */
using System;
using System.Windows;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Models;
using System.Collections.ObjectModel;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class SectionGroupViewModel : ViewModelBase<SectionGroupViewModel>
    {
        public SectionGroupViewModel(INavigationService nav)
            : base(nav)
        {
        }

        private string pageTitle;
        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                // Change notification is raised only when the title actually differs.
                if (pageTitle != value)
                {
                    pageTitle = value;
                    OnPropertyChanged(m => m.PageTitle);
                }
            }
        }

        private ObservableCollection<Section> subSections;
        public ObservableCollection<Section> SubSections
        {
            get
            {
                return subSections;
            }
            set
            {
                subSections = value;
                OnPropertyChanged(m => m.SubSections);
            }
        }

        public void Initialize()
        {
            if (App.Session.CurrentSection == null)
            {
                return;
            }
            PageTitle = App.Session.CurrentSection.Title;
            // The session section's own collection is bound, not a copy.
            SubSections = App.Session.CurrentSection.SubSections;
        }

        private DelegateCommand<Section> gotoSectionStatusCommand;
        public DelegateCommand<Section> GotoSectionStatusCommand
        {
            get
            {
                return gotoSectionStatusCommand ?? (gotoSectionStatusCommand = new DelegateCommand<Section>(p =>
                {
                    // This replaces the shared session section. The section page opened next and a
                    // later Initialize both see the picked subsection, not its parent.
                    App.Session.CurrentSection = p;
                    App.Behavior.AddSectionBehavior(p.SectionID, p.SectionType, Framework.Utils.TimeHelper.DateTimeToTimeStamp(DateTime.Now).ToString());
                    this.NavigationService.Navigate(new Uri("/SectionPage.xaml", UriKind.Relative));
                }));
            }
        }
    }
}
