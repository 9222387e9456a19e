/*
 * A view model that loads and caches the recommended, ranked, classified and reader-folder section
 * lists, and supplies the state for the sub-section page. The recommend, rank and classify lists
 * each take the same two-step path: a local task supplies stored data, then an HTTP task is sent
 * that data's SectionVersion and replaces it when it returns a usable result. Each Load method
 * returns early while its cached value is set or its loading flag is up. Selection marks come from
 * UserSectionHelper, and the MySection list writes its additions and removals back to it. The Go
 * commands set CurrentSubSectionType, SubSectionTitle and the chosen entry before navigating, and
 * RefreshSubSection later builds SubSections from that state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.Resources;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Controls;
using System.Linq;
using CydaLin.Cherry.OpenAPI.Common;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Settings;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class SectionCenterViewModel : ViewModelBase<SectionCenterViewModel>
    {
        #region
        public SectionCenterViewModel(INavigationService nav)
            : base(nav)
        {
            // Starts at -1, and Reset puts it back to -1.
            CurrentPollingSectionIndex = -1;
        }

        /// <summary>
        /// Public and settable, and null unless assigned from outside; Initialize and
        /// StopTimerPolling do nothing while it is null.
        /// </summary>
        public DispatcherTimer TimerPolling { get; set; }

        public int CurrentPollingSectionIndex { get; set; }
        #endregion

        #region 推荐频道
        /// <summary>
        /// Stays true from the start of the local load until the HTTP update completes or faults,
        /// so overlapping calls to LoadSectionRecommend return early.
        /// </summary>
        private bool isLoadingSectionRecommend = false;
        /// <summary>
        /// Raw model kept apart from ShowSectionRecommend so its SectionVersion can be sent with
        /// the HTTP request and the display list can be rebuilt from it.
        /// </summary>
        private SectionRecommend allSectionRecommend = null;
        private ObservableCollection<Section> showSectionRecommend = null;
        public ObservableCollection<Section> ShowSectionRecommend
        {
            get { return this.showSectionRecommend; }
            set { this.showSectionRecommend = value; this.OnPropertyChanged(m => m.ShowSectionRecommend); }
        }

        /// <summary>
        /// Runs at most once until Reset clears allSectionRecommend. If the local task faults, the
        /// flag is cleared and no HTTP update is attempted.
        /// </summary>
        public void LoadSectionRecommend()
        {
            if (this.isLoadingSectionRecommend || this.allSectionRecommend != null)
            {
                return;
            }
            this.isLoadingSectionRecommend = true;
            GetSectionRecommendLocalTask task = new GetSectionRecommendLocalTask();
            task.Completed += (s, e) =>
            {
                // A null local result makes the adapter return early, and the HTTP request is then
                // sent without a SectionVersion.
                this.allSectionRecommend = e.Result;
                // Show the stored data first, then ask the server for newer data.
                this.SectionRecommendAdapter();
                //更新推荐列表
                this.UpdateSectionRecommend();
            };
            task.Faulted += (s, e) =>
            {
                this.isLoadingSectionRecommend = false;
            };
            task.Execute();
        }

        /// <summary>
        /// Builds a new collection rather than editing the old one. Example: with Recommend holding
        /// 3 sections and Data holding 5, the result has 6 items: one wrapper whose SubSections are
        /// the 3, then the 5 Data sections.
        /// </summary>
        private void SectionRecommendAdapter()
        {
            if (this.allSectionRecommend == null)
            {
                return;
            }
            // Assigned before the adds, so the binding receives the empty collection and then sees
            // each Add through its change notifications.
            this.ShowSectionRecommend = new ObservableCollection<Section>();

            if (this.allSectionRecommend.Recommend != null)
            {
                // The recommended group becomes a single synthetic Section that carries the list
                // only in SubSections. It has no ID or title, and its IsSelect is not set.
                this.ShowSectionRecommend.Add(new Section() { SubSections = this.allSectionRecommend.Recommend });
            }
            if (this.allSectionRecommend.Data == null)
            {
                return;
            }
            foreach (var section in this.allSectionRecommend.Data)
            {
                // Marks each category as selected or not according to the user's saved sections.
                section.IsSelect = UserSectionHelper.Instance.IsSelectedSection(section);
                this.ShowSectionRecommend.Add(section);
            }
        }
        /// <summary>
        /// Sends the version of whatever is cached so the server can compare it. This runs only
        /// from the local task's Completed handler.
        /// </summary>
        private void UpdateSectionRecommend()
        {
            GetSectionRecommendBundle bundle = new GetSectionRecommendBundle();
            if (this.allSectionRecommend != null)
            {
                bundle.SectionVersion = this.allSectionRecommend.SectionVersion;
            }
            GetSectionRecommendHttpTask task = new GetSectionRecommendHttpTask(bundle);
            task.Completed += (s, e) =>
            {
                // A null result leaves the locally loaded data and display list as they are.
                if (e.Result != null)
                {
                    this.allSectionRecommend = e.Result;
                    this.SectionRecommendAdapter();
                }
                // The flag is cleared only here or on fault, which ends the load cycle begun in
                // LoadSectionRecommend.
                this.isLoadingSectionRecommend = false;
            };
            task.Faulted += (s, e) =>
            {
                this.isLoadingSectionRecommend = false;
            };
            task.Execute();
        }
        #endregion

        #region 总排行
        private bool isLoadingSectionRank = false;
        private SectionRank allSectionRank = null;
        public SectionRank AllSectionRank
        {
            get { return this.allSectionRank; }
            // Selection marks are refreshed before the change is raised, so bindings read the
            // current IsSelect values.
            set
            {
                this.allSectionRank = value;
                this.UpdateSelectionState();
                this.OnPropertyChanged(m => m.AllSectionRank);
            }
        }

        /// <summary>
        /// Requires News and Top to be non-null whenever the rank itself is set. Each entry's
        /// IsSelect is overwritten from UserSectionHelper.
        /// </summary>
        private void UpdateSelectionState()
        {
            if (this.allSectionRank != null)
            {
                foreach (var session in this.allSectionRank.News)
                {
                    session.IsSelect = UserSectionHelper.Instance.IsSelectedSection(session);
                }
                foreach (var session in this.allSectionRank.Top)
                {
                    session.IsSelect = UserSectionHelper.Instance.IsSelectedSection(session);
                }
            }
        }

        private bool isCydaLinTotalRank = true;
        public bool IsCydaLinTotalRank
        {
            get { return this.isCydaLinTotalRank; }
            // Switching this flag re-reads the selection marks, so changes made on other pages
            // show when the user switches the ranking view.
            set
            {
                this.isCydaLinTotalRank = value;
                this.UpdateSelectionState();
                this.OnPropertyChanged(m => m.IsCydaLinTotalRank);
            }
        }

        /// <summary>
        /// Same local-then-HTTP pattern as LoadSectionRecommend. Results go through the
        /// AllSectionRank setter so their selection marks are refreshed.
        /// </summary>
        public void LoadSectionRank()
        {
            if (this.isLoadingSectionRank || this.allSectionRank != null)
            {
                return;
            }
            this.isLoadingSectionRank = true;
            GetSectionRankLocalTask task = new GetSectionRankLocalTask();
            task.Completed += (s, e) =>
            {
                this.AllSectionRank = e.Result;
                this.UpdateSectionRank();
            };
            task.Faulted += (s, e) =>
            {
                this.isLoadingSectionRank = false;
            };
            task.Execute();
        }
        private void UpdateSectionRank()
        {
            GetSectionRankBundle bundle = new GetSectionRankBundle();
            if (this.allSectionRank != null)
            {
                bundle.SectionVersion = this.allSectionRank.SectionVersion;
            }
            GetSectionRankHttpTask task = new GetSectionRankHttpTask(bundle);
            task.Completed += (s, e) =>
            {
                if (e.Result != null)
                {
                    // A null server result keeps the locally loaded ranking.
                    this.AllSectionRank = e.Result;
                }
                this.isLoadingSectionRank = false;
            };
            task.Faulted += (s, e) =>
            {
                this.isLoadingSectionRank = false;
            };
            task.Execute();
        }
        #endregion

        #region 频道分类
        private bool isLoadingSectionClassify = false;
        /// <summary>
        /// Parsed form of allSectionClassifyData. It is kept so LoaderClassifySubSections can read
        /// the nested "SubSection" arrays without fetching again.
        /// </summary>
        private JObject jo = null;
        /// <summary>
        /// Raw JSON text of the classify data. It is the source that jo is parsed from again when
        /// jo has been cleared.
        /// </summary>
        public string allSectionClassifyData = null;
        private ShowAllSection allSectionClassify = null;
        public ShowAllSection AllSectionClassify
        {
            set
            {
                this.allSectionClassify = value;
                this.OnPropertyChanged(m => m.AllSectionClassify);
            }
            get
            {
                return this.allSectionClassify;
            }
        }
        /// <summary>
        /// Only the AllSectionClassify check can stop a second run here, because this method never
        /// sets isLoadingSectionClassify to true.
        /// </summary>
        public void LoadSectionClassify()
        {
            if (this.isLoadingSectionClassify || this.AllSectionClassify != null)
            {
                return;
            }
            GetSectionClassifyLocalTask task = new GetSectionClassifyLocalTask();
            task.Completed += (s, e) =>
            {
                // The local result is a JSON string and not a model, so it is parsed before its
                // SectionVersion is read for the HTTP request.
                this.InitializeParentSectionClassify(e.Result);
                //更新父频道分类
                this.UpdateSectionClassify();
            };
            task.Faulted += (s, e) =>
            {
                this.isLoadingSectionClassify = false;
            };
            task.Execute();
        }

        private void UpdateSectionClassify()
        {
            GetSectionClassifyBundle bundle = new GetSectionClassifyBundle();
            if (this.AllSectionClassify != null)
            {
                bundle.SectionVersion = this.AllSectionClassify.SectionVersion;
            }
            GetSectionClassifyHttpTask task = new GetSectionClassifyHttpTask(bundle);
            task.Completed += (s, e) =>
            {
                // An empty or unparsable server string leaves the current AllSectionClassify
                // unchanged.
                this.InitializeParentSectionClassify(e.Result);
                this.isLoadingSectionClassify = false;
            };
            task.Faulted += (s, e) =>
            {
                this.isLoadingSectionClassify = false;
            };
            task.Execute();
        }
        /// <summary>
        /// Converts the JSON into a ShowAllSection holding the top-level categories only. Their
        /// subsections stay in jo until a category is opened.
        /// </summary>
        private void InitializeParentSectionClassify(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            // Stored before parsing, so these fields hold the new text even if parsing fails
            // below.
            this.allSectionClassifyData = data;
            IList<JToken> parentSections;
            Section section;
            try
            {
                // Any missing key makes ToString throw on null. The empty catch swallows it and
                // leaves AllSectionClassify as it was, although allSectionClassifyData and
                // possibly jo already changed.
                this.jo = JObject.Parse(this.allSectionClassifyData);
                // Built in full before being assigned, so the UI never sees a half-filled list.
                ShowAllSection classifySession = new ShowAllSection()
                {
                    Data = new ObservableCollection<Section>(),
                    SectionVersion = this.jo["sectionversion"].ToString()
                };
                parentSections = this.jo["data"].Children().ToList();
                if (parentSections == null)
                {
                    return;
                }
                for (int i = 0; i < parentSections.Count; i++)
                {
                    // Each of the four keys must be present on every category entry, or the whole
                    // parse is abandoned.
                    section = new Section()
                    {
                        Avatar = parentSections[i]["avatar"].ToString(),
                        Title = parentSections[i]["title"].ToString(),
                        SectionID = parentSections[i]["section_id"].ToString(),
                        SectionType = parentSections[i]["section_type"].ToString()
                    };
                    classifySession.Data.Add(section);
                }
                //增加
                Section mySection = new Section()
                {
                    Title = "已订频道",
                    SectionID = "-2",
                    SectionType = "-2"
                };
                // The "subscribed sections" entry with ID and type -2 always comes first.
                // GoClassifySectionCommand compares against "-2_-2" to send this entry to the
                // user's own sections instead of a classify list.
                classifySession.Data.Insert(0, mySection);

                // A single assignment raises one property change for the finished list.
                this.AllSectionClassify = classifySession;
            }
            catch
            {
            }
        }

        //增加点击频道分类的参数由原来的Title改成Section实体
        private ObservableCollection<Section> LoaderClassifySubSections(Section classifySection)
        {
            // Returns null for a null argument, for an unmatched title and for any error, and
            // RefreshSubSection assigns that null straight to SubSections.
            if (classifySection == null)
            {
                return null;
            }
            try
            {
                if (this.jo == null)
                {
                    // After Reset both jo and the raw data are null, so this parse throws and the
                    // catch returns null.
                    this.jo = JObject.Parse(this.allSectionClassifyData);
                }
                IList<JToken> parentSections = this.jo["data"].Children().ToList();
                if (parentSections == null) return null;
                IList<JToken> sections = null;
                string parentTitle;
                for (int i = 0; i < parentSections.Count; i++)
                {
                    parentTitle = parentSections[i]["title"].ToString();
                    // Matching is by title, and the first category with an equal title wins. The
                    // category's ID is not compared.
                    if (parentTitle.Equals(classifySection.Title))
                    {
                        // The key is "SubSection" with capitals, unlike the lower-case keys used
                        // elsewhere.
                        sections = parentSections[i]["SubSection"].ToList();
                        break;
                    }
                }
                if (sections != null)
                {
                    ObservableCollection<Section> subSections = new ObservableCollection<Section>();
                    Section section;
                    int s;
                    for (int i = 0; i < sections.Count; i++)
                    {
                        section = new Section()
                        {
                            Title = sections[i]["title"].ToString(),
                            SectionID = sections[i]["section_id"].ToString(),
                            SectionType = sections[i]["section_type"].ToString(),
                            Avatar = sections[i]["avatar"].ToString()
                        };
                        // "img" is optional and Img stays at its default when it is absent.
                        if (sections[i]["img"] != null)
                        {
                            section.Img = sections[i]["img"].ToString();
                        }
                        if (sections[i]["status"] != null)
                        {
                            s = 0;
                            // If status is missing or not an integer, Status ends up 0. Example:
                            // "2" gives 2, while "x" makes TryParse output 0.
                            Int32.TryParse(sections[i]["status"].ToString(), out s);
                            section.Status = s;
                        }
                        else
                        {
                            section.Status = 0;
                        }
                        // Marks the entry with the user's saved choice so the page can show it as
                        // subscribed.
                        section.IsSelect = UserSectionHelper.Instance.IsSelectedSection(section);
                        subSections.Add(section);
                    }
                    return subSections;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region 阅读器
        private ObservableCollection<Folder> cydaLinReader = null;
        public ObservableCollection<Folder> CydaLinReader
        {
            get
            {
                return cydaLinReader;
            }
            set
            {
                // Flags only the first and last folders, for edge styling. A list of one gets both
                // flags on the same item, and an empty list gets none.
                cydaLinReader = value;
                if (cydaLinReader != null)
                {
                    if (cydaLinReader.Count > 0)
                    {
                        cydaLinReader[0].IsFirstItem = true;
                        cydaLinReader[cydaLinReader.Count - 1].IsLastItem = true;
                    }
                }
                this.OnPropertyChanged(m => m.CydaLinReader);
            }
        }
        private ObservableCollection<Folder> googleReader = null;
        public ObservableCollection<Folder> GoogleReader
        {
            get
            {
                return googleReader;
            }
            set
            {
                googleReader = value;
                if (googleReader != null)
                {
                    if (googleReader.Count > 0)
                    {
                        googleReader[0].IsFirstItem = true;
                        googleReader[googleReader.Count - 1].IsLastItem = true;
                    }
                }
                this.OnPropertyChanged(m => m.GoogleReader);
            }
        }

        private bool isLoadingCydaLinReader = false;
        private bool isLoadingGoogleReader = false;
        private DelegateCommand loadCydaLinReaderCommand;
        private DelegateCommand loadGoogleReaderCommand;
        /// <summary>
        /// Toggles rather than sets, so each call flips the expanded state.
        /// </summary>
        private void SetCydaLinReaderVisibily()
        {
            this.IsCydaLinReaderVisibily = !this.IsCydaLinReaderVisibily;
        }
        private void SetGoogleReaderVisibily()
        {
            this.IsGoogleReaderVisibily = !this.IsGoogleReaderVisibily;
        }

        /// <summary>  
        /// 加载阅读器数据  
        /// </summary>  
        public void LoadSectionCydaLinReader()
        {
            // Returns early while a load is running or folders are already cached. ResetReader
            // clears the cache to allow a reload.
            if (this.isLoadingCydaLinReader || this.CydaLinReader != null)
            {
                return;
            }
            this.isLoadingCydaLinReader = true;

            GetReaderSectionTask task = new GetReaderSectionTask(new GetReaderFoldersBundle()
            {
                CydaLinAccount = App.Settings.Account.ID,
                IsCydaLin = true
            });
            task.Completed += (s, e) =>
            {
                // Cleared first, so every early return below still leaves the section loadable
                // again.
                this.isLoadingCydaLinReader = false;
                // e.Result must be non-null here. An expired account and other server errors each
                // show their own toast and keep CydaLinReader null.
                if (e.Result.Error == XGErrorStatus.Expired)
                {
                    ToastPrompt.Show("帐号过期,请重新绑定");
                    return;
                }
                else if (e.Result.Error == XGErrorStatus.Others)
                {
                    ToastPrompt.Show("服务不稳定,请稍后再试");
                    return;
                }
                // An empty folder list leaves CydaLinReader null, so the next tap tries again
                // rather than showing an empty section.
                if (e.Result.Folders == null || e.Result.Folders.Count == 0)
                {
                    ToastPrompt.Show("您的阅读器没有订阅任何内容");
                    return;
                }
                // Assigned through the setter so the first and last items get their position
                // flags.
                this.CydaLinReader = e.Result.Folders;
            };
            task.Faulted += (s, e) =>
            {
                this.isLoadingCydaLinReader = false;
                ToastPrompt.Show("加载失败,请检查网络设置");
            };
            task.Execute();
        }
        /// <summary>
        /// Same flow as LoadSectionCydaLinReader, but it authenticates with the stored third-party
        /// access token and sets IsCydaLin false.
        /// </summary>
        public void LoadSectionGoogleReader()
        {
            if (this.isLoadingGoogleReader || this.GoogleReader != null)
            {
                return;
            }
            this.isLoadingGoogleReader = true;
            GetReaderSectionTask task = new GetReaderSectionTask(new GetReaderFoldersBundle()
            {
                Secret = App.Settings.Social.GoogleReader.AccessToken,
                IsCydaLin = false
            });
            task.Completed += (s, e) =>
            {
                this.isLoadingGoogleReader = false;
                if (e.Result.Error == XGErrorStatus.Expired)
                {
                    ToastPrompt.Show("帐号过期,请重新绑定");
                    return;
                }
                else if (e.Result.Error == XGErrorStatus.Others)
                {
                    ToastPrompt.Show("服务不稳定,请稍后再试");
                    return;
                }
                if (e.Result.Folders == null || e.Result.Folders.Count == 0)
                {
                    ToastPrompt.Show("您的阅读器没有订阅任何内容");
                    return;
                }
                this.GoogleReader = e.Result.Folders;
            };
            task.Faulted += (s, e) =>
            {
                this.isLoadingGoogleReader = false;
                ToastPrompt.Show("加载失败,请检查网络设置");
            };
            task.Execute();
        }


        public DelegateCommand LoadCydaLinReaderCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command
                // instance.
                return this.loadCydaLinReaderCommand ?? (this.loadCydaLinReaderCommand = new DelegateCommand(() =>
                {
                    // A user who is not logged on is sent to the login page, and the section is
                    // neither loaded nor toggled.
                    if (!App.Settings.IsLoggedOn)
                    {
                        this.NavigationService.Navigate(new Uri("/LoginPage.xaml", UriKind.Relative));
                        return;
                    }
                    // Loading happens only when expanding; collapsing just hides. Because the
                    // toggle runs at once, a failed load leaves the section expanded, and a retry
                    // comes on the next expand.
                    if (!this.IsCydaLinReaderVisibily)
                    {
                        this.LoadSectionCydaLinReader();
                    }
                    this.SetCydaLinReaderVisibily();
                }));
            }
        }
        public DelegateCommand LoadGoogleReaderCommand
        {
            get
            {
                return this.loadGoogleReaderCommand ?? (this.loadGoogleReaderCommand = new DelegateCommand(() =>
                {
                    // If the GoogleReader account is not bound, the command opens the account
                    // authorisation page with the AuthorizeType in the query string instead.
                    if (!App.Settings.IsThirdPartyBind(ThirdPartyBindType.GoogleReader))
                    {
                        this.NavigationService.Navigate(new Uri("/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.GoogleReader, UriKind.Relative));
                        return;
                    }
                    if (!this.IsGoogleReaderVisibily)
                    {
                        this.LoadSectionGoogleReader();
                    }
                    this.SetGoogleReaderVisibily();
                }));
            }
        }
        /// <summary>
        /// Clears both folder caches and collapses both sections, so the next expand loads fresh
        /// data.
        /// </summary>
        public void ResetReader()
        {
            this.CydaLinReader = null;
            this.GoogleReader = null;
            this.IsCydaLinReaderVisibily = false;
            this.IsGoogleReaderVisibily = false;
        }

        private bool isCydaLinReaderVisibily = false;
        public bool IsCydaLinReaderVisibily
        {
            get
            {
                return isCydaLinReaderVisibily;
            }
            set
            {
                isCydaLinReaderVisibily = value;
                this.OnPropertyChanged(m => m.IsCydaLinReaderVisibily);
            }
        }
        private bool isGoogleReaderVisibily = false;
        public bool IsGoogleReaderVisibily
        {
            get
            {
                return isGoogleReaderVisibily;
            }
            set
            {
                isGoogleReaderVisibily = value;
                this.OnPropertyChanged(m => m.IsGoogleReaderVisibily);
            }
        }
        #endregion

        #region 轮询
        /// <summary>
        /// Restarts the timer only if one has been assigned to TimerPolling.
        /// </summary>
        public void Initialize()
        {
            if (this.TimerPolling != null)
            {
                this.TimerPolling.Start();
            }
        }

        /// <summary>
        /// Clears the recommend, rank and classify caches so their Load methods fetch again. Reader
        /// state is left to ResetReader. Loading flags are not touched, so a load still in flight
        /// keeps Load calls returning early and then refills the cleared fields.
        /// </summary>
        public void Reset()
        {
            this.CurrentPollingSectionIndex = -1;
            this.allSectionRecommend = null;
            this.ShowSectionRecommend = null;
            this.AllSectionRank = null;
            this.jo = null;
            this.allSectionClassifyData = null;
            this.AllSectionClassify = null;
            this.StopTimerPolling();
        }

        public void StopTimerPolling()
        {
            if (this.TimerPolling != null)
            {
                this.TimerPolling.Stop();
            }
        }
        #endregion

        #region 自定义频道
        /// <summary>
        /// Builds SubSections from the state a Go command stored before navigating. Only the
        /// MySection list gets a change handler, so edits to the other lists are not saved back.
        /// </summary>
        public void RefreshSubSection()
        {
            switch (this.CurrentSubSectionType)
            {
                case SubSectionType.SocialSection:
                    this.SubSections = this.LoaderSocialSections();
                    break;
                case SubSectionType.ReaderSection:
                    this.SubSections = this.LoaderFolderSubSections(this.selectedReaderFolder);
                    break;
                case SubSectionType.ClassifySection:
                    this.SubSections = this.LoaderClassifySubSections(this.classifySection);
                    break;
                case SubSectionType.MySection:
                    this.SubSections = this.LoadMySections();
                    // Wires the handler that copies the user's edits back into UserSectionHelper.
                    // ResetSubSection removes it again.
                    this.SubSections.CollectionChanged += this.SubSections_CollectionChanged;
                    break;
            }
        }

        void SubSections_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are written back. Replace, Move and Reset changes do not update
            // UserSectionHelper.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (this.SubSections == null)
                    {
                        UserSectionHelper.Instance.UserSections = null;
                        return;
                    }
                    // A fresh copy is stored, so UserSections never shares an instance with the
                    // bound list.
                    ObservableCollection<Section> userSections = new ObservableCollection<Section>();
                    foreach (var iterator in this.SubSections)
                    {
                        userSections.Add(iterator);
                    }
                    UserSectionHelper.Instance.UserSections = userSections;
                    break;
                default: break;
            }
        }
        public void ResetSubSection()
        {
            if (this.SubSections != null)
            {
                // Unsubscribes before dropping the list, so later changes to the old collection no
                // longer overwrite the user's saved sections.
                this.SubSections.CollectionChanged -= this.SubSections_CollectionChanged;
                this.SubSections = null;
            }
        }

        /// <summary>  
        /// 自定义的子频道 
        /// </summary>
        private DelegateCommand goSocialSectionCommand;
        public DelegateCommand GoSocialSectionCommand
        {
            get
            {
                // Sets the sub-section type and title before navigating, so they are in place when
                // the target page reads them.
                return goSocialSectionCommand ?? (goSocialSectionCommand = new DelegateCommand(() =>
                {
                    this.CurrentSubSectionType = SubSectionType.SocialSection;
                    this.SubSectionTitle = "社交网络";
                    this.NavigationService.Navigate(new Uri("/SubSectionPage.xaml", UriKind.Relative));
                }));
            }
        }
        private DelegateCommand<Section> goClassifySectionCommand;
        public DelegateCommand<Section> GoClassifySectionCommand
        {
            get
            {
                return goClassifySectionCommand ?? (goClassifySectionCommand = new DelegateCommand<Section>((p) =>
                {
                    // Kept in a field so RefreshSubSection can look up this category's subsections
                    // by title.
                    classifySection = p;
                    // The synthetic subscribed-sections entry inserted by
                    // InitializeParentSectionClassify is sent to MySection; every other category
                    // is loaded from the classify JSON.
                    if (p.SectionIdentity == "-2_-2")
                    {
                        this.CurrentSubSectionType = SubSectionType.MySection;
                    }
                    else
                    {
                        this.CurrentSubSectionType = SubSectionType.ClassifySection;
                    }
                    this.SubSectionTitle = p.Title;
                    this.NavigationService.Navigate(new Uri("/SubSectionPage.xaml", UriKind.Relative));
                }));
            }
        }
        private DelegateCommand<Folder> goFolderSectionCommand;
        public DelegateCommand<Folder> GoFolderSectionCommand
        {
            get
            {
                return goFolderSectionCommand ?? (goFolderSectionCommand = new DelegateCommand<Folder>((p) =>
                {
                    this.selectedReaderFolder = p;
                    // Publishes the chosen folder as a Section through App.Session, using the
                    // folder ID as the SectionID.
                    App.Session.ReaderSection = new Section() { SectionID = p.FolderID, Title = p.Title };
                    this.CurrentSubSectionType = SubSectionType.ReaderSection;
                    this.SubSectionTitle = p.Title;
                    this.NavigationService.Navigate(new Uri("/SubSectionPage.xaml", UriKind.Relative));
                }));
            }
        }
        /// <summary>
        /// Has no change notification, so it must be set before the page binds to it, as the Go
        /// commands do.
        /// </summary>
        public string SubSectionTitle
        {
            get;
            set;
        }
        private ObservableCollection<Section> subSections = null;
        public ObservableCollection<Section> SubSections
        {
            get
            {
                return this.subSections;
            }
            set
            {
                this.subSections = value;
                // The lambda ignores its parameter and names SubSections directly on this
                // instance.
                this.OnPropertyChanged(m => SubSections);
            }
        }
        public SubSectionType CurrentSubSectionType { get; set; }

        private Section classifySection = null;

        private Folder selectedReaderFolder;

        /// <summary>
        /// Returns the folder's own SubFolder collection after refreshing its marks, not a copy.
        /// SubFolder must be non-null, and any edit to the returned list changes the folder.
        /// </summary>
        private ObservableCollection<Section> LoaderFolderSubSections(Folder selectedReaderFolder)
        {
            if (selectedReaderFolder == null)
            {
                return null;
            }
            foreach (var section in selectedReaderFolder.SubFolder)
            {
                section.IsSelect = UserSectionHelper.Instance.IsSelectedSection(section);
            }
            return selectedReaderFolder.SubFolder;
        }

        /// <summary>
        /// Builds four fixed entries keyed by the numeric value of each SocialNetworkType, stored
        /// as a string.
        /// </summary>
        private ObservableCollection<Section> LoaderSocialSections()
        {
            ObservableCollection<Section> items = new ObservableCollection<Section>()
            {
                new Section(){ SectionType=((int)SocialNetworkType.ExtraFriends).ToString(), Title="友邻社区", IsSelect=false },
                new Section(){ SectionType=((int)SocialNetworkType.SinaMicroBlog).ToString(), Title="新浪微博", IsSelect=false },
                new Section(){ SectionType=((int)SocialNetworkType.TencentMicroBlog).ToString(), Title="腾讯微博", IsSelect=false },
                new Section(){ SectionType=((int)SocialNetworkType.RenRenSpace).ToString() , Title="人人网", IsSelect=false }
            };
            Section section;
            foreach (var iterator in items)
            {
                // A saved entry of the same type supplies the selection and the ID. Example: a
                // stored entry with IsSelect true and ID "15" is copied onto the item, while an
                // unmatched type stays unselected with no SectionID.
                section = UserSectionHelper.Instance.GetSocialSection(iterator.SectionType);
                if (section != null)
                {
                    iterator.IsSelect = section.IsSelect;
                    iterator.SectionID = section.SectionID;
                }
            }
            return items;
        }

        /// <summary>
        /// Copies into a new collection, so edits on the sub-section page reach UserSectionHelper
        /// only through SubSections_CollectionChanged.
        /// </summary>
        private ObservableCollection<Section> LoadMySections()
        {
            ObservableCollection<Section> items = new ObservableCollection<Section>();
            if (UserSectionHelper.Instance.UserSections == null)
            {
                // Returns an empty list rather than null, so RefreshSubSection can attach its
                // CollectionChanged handler without a null check.
                return items;
            }
            foreach (var item in UserSectionHelper.Instance.UserSections)
            {
                items.Add(item);
            }
            return items;
        }
        #endregion
    }
}
