/*
 * Acts as a central registry of view models. Each one is created on first read of its property and
 * then cached for the life of the locator. The shared locator is resolved from the application
 * resource "Locator". One navigation service, built lazily around the App's RootFrame, is handed
 * to every view model whose constructor takes it. Settings is passed straight through from
 * App.Settings rather than cached.
 */
using CydaLin.Cherry.Phone.ViewModels;
using System.Windows;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone
{
    public class ViewModelLocator
    {
        static ViewModelLocator instance;
        /// <summary>
        /// A missing or mistyped "Locator" resource yields null, and since null is not cached the
        /// lookup is retried on every access.
        /// </summary>
        public static ViewModelLocator Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Application.Current.Resources["Locator"] as ViewModelLocator;
                }
                return instance;
            }
        }

        private INavigationService _currentNavigation;
        /// <summary>
        /// Requires Application.Current to be App with RootFrame available at first access;
        /// afterwards the same instance is returned, so all view models share one navigation
        /// service.
        /// </summary>
        public INavigationService CurrentNavigation
        {
            get
            {
                if (this._currentNavigation == null)
                {                    
                    this._currentNavigation = new ApplicationFrameNavigationService((Application.Current as App).RootFrame);
                }
                return _currentNavigation;
            }
        }

        /// <summary>
        /// The cast holds because the backing field is private and only ever assigned an
        /// ApplicationFrameNavigationService in the getter above.
        /// </summary>
        public void ResetNavigating()
        {
            (this.CurrentNavigation as ApplicationFrameNavigationService).ResetNavigatingState();
        }


        TopicDetailsViewModel topicDetailsVM;
        public TopicDetailsViewModel TopicDetailsVM
        {
            // The ?? assignment creates the view model on the first read and returns the cached
            // one after that; every property below follows the same pattern, and reading one like
            // this also forces CurrentNavigation to be built.
            get { return topicDetailsVM ?? (topicDetailsVM = new TopicDetailsViewModel(this.CurrentNavigation)); }
        }

        public SettingsContext Settings
        {
            // Not cached here: each read returns whatever App.Settings holds at that moment.
            get { return App.Settings; }
        }

        MainViewModel mainVM;
        public MainViewModel MainVM
        {
            get { return mainVM ?? (mainVM = new MainViewModel(this.CurrentNavigation)); }
        }

        SettingsViewModel settingsVM;
        public SettingsViewModel SettingsVM
        {
            get { return settingsVM ?? (settingsVM = new SettingsViewModel(this.CurrentNavigation)); }
        }

        SectionViewModel sectionVM;
        public SectionViewModel SectionVM
        {
            // Built without a navigation service, as are DownloadVM, FavoritesVM, CustomSectionVM,
            // OfflineSectionVM, ToggleSettingVM, ContentVM, AppsVM, UserWizardVM and CoverVM.
            get { return sectionVM ?? (sectionVM = new SectionViewModel()); }
        }

        SectionGroupViewModel sectionGroupVM;
        public SectionGroupViewModel SectionGroupVM
        {
            get { return sectionGroupVM ?? (sectionGroupVM = new SectionGroupViewModel(this.CurrentNavigation)); }
        }

        ShareViewModel shareVM;
        public ShareViewModel ShareVM
        {
            get { return shareVM ?? (shareVM = new ShareViewModel(this.CurrentNavigation)); }
        }

        DownloadViewModel downloadVM;
        public DownloadViewModel DownloadVM
        {
            get { return downloadVM ?? (downloadVM = new DownloadViewModel()); }
        }

        FavoritesViewModel favoritesVM;
        public FavoritesViewModel FavoritesVM
        {
            get { return favoritesVM ?? (favoritesVM = new FavoritesViewModel()); }
        }

        ViewPictureViewModel viewPictureVM;
        public ViewPictureViewModel ViewPictureVM
        {
            get { return viewPictureVM ?? (viewPictureVM = new ViewPictureViewModel(this.CurrentNavigation)); }
        }

        SectionImageViewModel sectionImageVM;
        public SectionImageViewModel SectionImageVM
        {
            get { return sectionImageVM ?? (sectionImageVM = new SectionImageViewModel(this.CurrentNavigation)); }
        }

        FeedBackViewModel feedBackVM;
        public FeedBackViewModel FeedBackVM
        {
            get { return feedBackVM ?? (feedBackVM = new FeedBackViewModel(this.CurrentNavigation)); }
        }

        CustomSectionViewModel customSectionVM;
        public CustomSectionViewModel CustomSectionVM
        {
            get { return customSectionVM ?? (customSectionVM = new CustomSectionViewModel()); }
        }

        OfflineSectionViewModel offlineSectionVM;
        public OfflineSectionViewModel OfflineSectionVM
        {
            get { return offlineSectionVM ?? (offlineSectionVM = new OfflineSectionViewModel()); }
        }

        ToggleSettingViewModel toggleSettingVM;
        public ToggleSettingViewModel ToggleSettingVM
        {
            get { return toggleSettingVM ?? (toggleSettingVM = new ToggleSettingViewModel()); }
        }

        ContentViewModel contentVM;
        public ContentViewModel ContentVM
        {
            get { return contentVM ?? (contentVM = new ContentViewModel()); }
        }

        AppsViewModel appsVM;
        public AppsViewModel AppsVM
        {
            get { return appsVM ?? (appsVM = new AppsViewModel()); }
        }

        SectionCenterViewModel sectionCenterVM;
        public SectionCenterViewModel SectionCenterVM
        {
            get { return sectionCenterVM ?? (sectionCenterVM = new SectionCenterViewModel(this.CurrentNavigation)); }
        }

        CommentsViewModel commentsVM;
        public CommentsViewModel CommentsVM
        {
            get { return commentsVM ?? (commentsVM = new CommentsViewModel(this.CurrentNavigation)); }
        }

        UserWizardViewModel userWizardVM;
        public UserWizardViewModel UserWizardVM
        {
            // Cached like the rest, so the same instance is returned on each read rather than a
            // fresh one per wizard run.
            get { return userWizardVM ?? (userWizardVM = new UserWizardViewModel()); }
        }

        CoverViewModel coverVM;
        public CoverViewModel CoverVM
        {
            get { return coverVM ?? (coverVM = new CoverViewModel()); }
        }
    }
}
