/*
 * Keeps one shared list of the user's chosen channels as a two-level tree: top-level Section
 * items, each optionally holding SubSections. It reports edits through UserSectionsChanged and
 * whole-list replacement through UserSectionsReSeted. The lookup and toggle methods walk the tree
 * the same way: an item with a non-empty SubSections list is matched only through its children,
 * and any other item is matched itself. Unsubscribing only clears IsSelect; FilterUserSection
 * later removes those items, and PersistUserSection runs it before writing the list to the file
 * cache or deleting the file. SyncUserSection sends the local list and a stored version to the
 * server, and a reply with data replaces the list, carries offline flags over, rebinds social
 * settings, persists the list and saves the new version; InitSection instead fills an empty list
 * from recommendations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Caching;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Phone.Helper
{
    /// <summary>
    /// 频道元素
    /// </summary>
    public class UserSectionHelper
    {
        #region Singleton

        /// <summary>
        /// Lock object held while Instance creates the single helper.
        /// </summary>
        private static readonly object syncObject = new Object();
        private static UserSectionHelper instance;

        /// <summary>
        /// The helper is created on the first read of Instance, and every later read returns that
        /// same object.
        /// </summary>
        public static UserSectionHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncObject)
                        instance = new UserSectionHelper();
                }

                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain a helper.
        /// </summary>
        private UserSectionHelper()
        {
        }

        #endregion

        /// <summary>
        /// Minimum gap between throttled syncs, in DateTime ticks of 100 ns each: 18,000,000,000
        /// ticks is 1,800 seconds, which is 30 minutes.
        /// </summary>
        private const long SectionSyncInterval = 18000000000L;
        /// <summary>
        /// PersistData key for the server's section version string. It is sent with each sync,
        /// written by SaveSyncVersion and cleared by ResetSections.
        /// </summary>
        private const string SectionVersionKey = "xg_section_version";

        private ObservableCollection<Section> userSections;

        /// <summary>
        /// One handler serves the top-level collection and every hooked SubSections collection, so
        /// both kinds of edit reach subscribers through the same event, and sender tells which
        /// collection changed.
        /// </summary>
        private void userSections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnUserSectionsChanged(sender, e);
        }
        /// <summary>
        /// 用户选择的频道
        /// </summary>
        public ObservableCollection<Section> UserSections
        {
            get { return userSections; }
            // Only a different reference does any work, so assigning the same collection again
            // raises nothing. SubSections lists that are null or empty at this moment are not
            // hooked, so items added to them later raise no UserSectionsChanged.
            set
            {
                if (userSections != value)
                {
                    userSections = value;
                    if (userSections != null)
                    {
                        userSections.CollectionChanged += userSections_CollectionChanged;
                        foreach (var item in userSections)
                        {
                            if (item.SubSections != null && item.SubSections.Count > 0)
                            {
                                item.SubSections.CollectionChanged += userSections_CollectionChanged;
                            }
                        }
                    }
                    // Raised after the handlers are attached, and also when the new value is null.
                    OnUserSectionsReseted(this, new EventArgs());
                }
            }
        }

        public event NotifyCollectionChangedEventHandler UserSectionsChanged;
        public event EventHandler UserSectionsReSeted;


        // Invoke the Reseted event; called whenever the list is replaced
        public void OnUserSectionsReseted(object sender, EventArgs e)
        {
            // The delegate is null while nobody subscribes, hence the check before invoking.
            if (UserSectionsReSeted != null)
                UserSectionsReSeted(sender, e);
        }
        // Invoke the Changed event; called whenever list changes
        public void OnUserSectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (UserSectionsChanged != null)
                UserSectionsChanged(sender, e);
        }

        /// <summary>
        /// 设置离线内容
        /// </summary>
        /// <param name="section"></param>
        public void SetOfflineSection(Section section)
        {
            // Looks for a section with the same SectionID and SectionType and flips its IsOffline
            // flag; when nothing matches, nothing changes, and a null list returns at once.
            Section offlineSection = null;
            if (UserSections == null)
            {
                return;
            }
            foreach (var item in UserSections)
            {
                if (item.SubSections != null && item.SubSections.Count > 0)
                {
                    foreach (var subItem in item.SubSections)
                    {
                        if (subItem.SectionID == section.SectionID
                            && subItem.SectionType == section.SectionType)
                        {
                            offlineSection = subItem;
                            // This break leaves only the subsection loop, so the scan goes on and
                            // a later match replaces this one; a match on a childless top-level
                            // item ends the whole scan instead.
                            break;
                        }
                    }
                }
                else
                {
                    if (item.SectionID == section.SectionID
                        && item.SectionType == section.SectionType)
                    {
                        offlineSection = item;
                        break;
                    }
                }
            }
            if (offlineSection != null)
            {
                // A toggle rather than a set, so calling twice for the same section restores the
                // original state.
                offlineSection.IsOffline = !offlineSection.IsOffline;
            }
        }

        /// <summary>
        /// 获取所有下级频道
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<Section> GetAllSubSections()
        {
            // Flattens the tree to its leaves in list order: the children of parents with a
            // non-empty SubSections list, plus childless top-level items, with the parents
            // themselves left out. The result is a new collection holding the same Section
            // objects, and it is empty when UserSections is null.
            ObservableCollection<Section> sections = new ObservableCollection<Section>();
            if (UserSections == null)
            {
                return sections;
            }
            foreach (var item in UserSections)
            {
                if (item.SubSections != null && item.SubSections.Count > 0)
                {
                    foreach (var subItem in item.SubSections)
                    {
                        sections.Add(subItem);
                    }

                }
                else
                {
                    sections.Add(item);
                }
            }
            return sections;
        }

        /// <summary>
        /// 判断某个内容是否离线
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public bool IsOfflineSection(Section section)
        {
            // Matches on SectionID alone, not SectionType, and counts a match only when its
            // IsOffline is true. SyncUserSection calls this while the old list is still in place,
            // to carry offline flags into the new one.
            bool isOffline = false;
            if (UserSections == null)
            {
                return false;
            }
            foreach (var item in UserSections)
            {
                if (item.SubSections != null && item.SubSections.Count > 0)
                {
                    foreach (var subItem in item.SubSections)
                    {
                        if (subItem.SectionID == section.SectionID && subItem.IsOffline)
                        {
                            isOffline = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (item.SectionID == section.SectionID && item.IsOffline)
                    {
                        isOffline = true;
                        break;
                    }
                }
            }
            return isOffline;
        }

        /// <summary>
        /// 判断某个内容是否已经订阅
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public bool IsSelectedSection(Section section)
        {
            // Compares SectionIdentity instead of ID and type, and counts only items whose
            // IsSelect is true, so a section that was toggled off but not yet filtered reads as
            // not subscribed.
            bool isSelected = false;
            if (UserSections == null)
            {
                return false;
            }
            foreach (var item in UserSections)
            {
                if (item.SubSections != null && item.SubSections.Count > 0)
                {
                    foreach (var subItem in item.SubSections)
                    {
                        if (subItem.SectionIdentity == section.SectionIdentity && subItem.IsSelect)
                        {
                            isSelected = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (item.SectionIdentity == section.SectionIdentity && item.IsSelect)
                    {
                        isSelected = true;
                        break;
                    }
                }
            }
            return isSelected;
        }

        /// <summary>
        /// 提供取消或订阅服务
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public bool SetUserSection(Section section)
        {
            // Subscribe toggle, using the same search as SetOfflineSection. An unknown section is
            // appended as a new top-level item with IsSelect and IsOffline set, and the method
            // returns true. A known one has its IsSelect flipped and the new state is returned.
            // Nothing is removed here; FilterUserSection does that later.
            Section s = null;
            if (UserSections != null)
            {
                foreach (var item in UserSections)
                {
                    if (item.SubSections != null && item.SubSections.Count > 0)
                    {
                        foreach (var subItem in item.SubSections)
                        {
                            if (subItem.SectionID == section.SectionID
                                && subItem.SectionType == section.SectionType)
                            {
                                s = subItem;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (item.SectionID == section.SectionID
                         && item.SectionType == section.SectionType)
                        {
                            s = item;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Assigned through the property so the collection gets hooked and
                // UserSectionsReSeted fires; the Add below then raises UserSectionsChanged.
                UserSections = new ObservableCollection<Section>();
            }

            if (s == null)
            {
                section.IsSelect = true;
                section.IsOffline = true;
                UserSections.Add(section);
                return true;
            }
            else
            {
                s.IsSelect = !s.IsSelect;
                // Copies the new state back to the argument, which may be a different object from
                // the stored match.
                section.IsSelect = s.IsSelect;
                return s.IsSelect;
            }
        }

        /// <summary>
        /// 持久化用户选择的频道
        /// </summary>
        public void PersistUserSection()
        {
            // Filtering comes first, so the empty test sees only selected items. For example, a
            // list whose items were all deselected ends up empty and its file is deleted.
            FilterUserSection();
            if (UserSections == null || UserSections.Count == 0)
            {
                IsolatedStorageFileUtils.DeleteFile(Constants.Path_User_Section);
            }
            else
            {
                // The cache write runs on a pool thread, so it writes a copy of the list taken here:
                // the live collection can change while it is being written.
                ObservableCollection<Section> userSections = new ObservableCollection<Section>(this.UserSections);
                // The method returns before the cache write finishes, and no completion or failure
                // is reported to the caller.
                ThreadPool.QueueUserWorkItem((obj) =>
                {
                    ICache cache = Cache.GetCache(CachePolicy.File);
                    cache.Add(Constants.Path_User_Section, userSections);
                });
            }
        }

        /// <summary>
        /// 过滤设置未选择的内容
        /// </summary>
        public void FilterUserSection()
        {
            // Removes deselected leaves: children from their parent's SubSections, and childless
            // top-level items from UserSections. A parent with children is never removed itself,
            // even when all its children go; after that it is childless, and a later filter judges
            // it by its own IsSelect. Removals are collected first and applied after each loop,
            // because removing from a collection while enumerating it throws. Each Remove raises
            // its own CollectionChanged.
            if (UserSections != null)
            {
                ObservableCollection<Section> userSections = new ObservableCollection<Section>();
                foreach (var item in UserSections)
                {
                    if (item.SubSections != null && item.SubSections.Count > 0)
                    {
                        ObservableCollection<Section> subSections = new ObservableCollection<Section>();
                        foreach (var subItem in item.SubSections)
                        {
                            if (!subItem.IsSelect)
                            {
                                subSections.Add(subItem);
                            }
                        }
                        foreach (var nsubItem in subSections)
                        {
                            item.SubSections.Remove(nsubItem);
                        }
                    }
                    else
                    {
                        if (!item.IsSelect)
                        {
                            userSections.Add(item);
                        }
                    }
                }
                foreach (var item in userSections)
                {
                    UserSections.Remove(item);
                }

            }
        }

        /// <summary>
        /// 同步频道设置
        /// </summary>
        /// <param name="syncType"></param>
        /// <param name="isUploadLocalSection"></param>
        public void SyncUserSection(SectionSyncType syncType, bool isUploadLocalSection = true)
        {
            // Only SyncPlan and SectionModified are throttled; every other type always syncs. When
            // no time is stored, the default is now minus the interval, so the first throttled
            // call passes. A sync 10 minutes ago gives 6,000,000,000 ticks, which is below
            // 18,000,000,000, so the call returns.
            if (syncType == SectionSyncType.SyncPlan || syncType == SectionSyncType.SectionModified)
            {
                var lastSyncSectionTime = PersistData.GetValueOrDefault<long>("LastSyncSectionTime", DateTime.Now.Ticks - SectionSyncInterval);
                var now = DateTime.Now.Ticks;
                if (now - lastSyncSectionTime < SectionSyncInterval)
                {
                    return;
                }
            }

            // The timestamp is written before the request, so a request that fails still counts
            // toward the throttle.
            PersistData.AddOrUpdateValue("LastSyncSectionTime", DateTime.Now.Ticks);

            // The bundle captures the local list as it is at this moment.
            SyncSectionBundle bundle = BuildSyncSectionBundle(syncType, isUploadLocalSection);
            SyncSectionHttpTask task = new SyncSectionHttpTask(bundle);
            task.Completed += (sender, e) =>
            {
                // If nobody is logged on when the reply arrives, the whole reply is ignored and
                // the version is not saved.
                if (!App.Settings.IsLoggedOn)
                {
                    return;
                }
                if (e.Result != null)
                {
                    // A reply with no data leaves the local list alone and only records the server
                    // version.
                    if (e.Result.Data == null || e.Result.Data.Count == 0)
                    {
                        SaveSyncVersion(e.Result.SectionVersion);
                    }
                    else
                    {
                        // Register and LogOut store the version but keep the local list, even when
                        // the server returns data.
                        if (syncType == SectionSyncType.Register || syncType == SectionSyncType.LogOut)
                        {
                            SaveSyncVersion(e.Result.SectionVersion);
                            return;
                        }
                        ObservableCollection<Section> sections = new ObservableCollection<Section>();
                        // An empty local list makes every incoming section offline by default.
                        // Otherwise offline state comes only from IsOfflineSection, checked
                        // against the old list, which stays in place until the assignment below.
                        bool isDefaultOffline = false;
                        if (UserSections == null || UserSections.Count == 0)
                        {
                            isDefaultOffline = true;
                        }

                        foreach (var item in e.Result.Data)
                        {
                            // Only childless sections and children are checked against the old
                            // offline flags; a parent keeps the default from isDefaultOffline.
                            Section section = SectionAdapter(item, isDefaultOffline);
                            if (item.SubSection != null && item.SubSection.Sections != null && item.SubSection.Sections.Count > 0)
                            {
                                ObservableCollection<Section> subSections = new ObservableCollection<Section>();
                                foreach (var subItem in item.SubSection.Sections)
                                {
                                    Section subsection = SectionAdapter(subItem, isDefaultOffline);

                                    if (IsOfflineSection(subsection))
                                    {
                                        subsection.IsOffline = true;
                                    }
                                    subSections.Add(subsection);
                                }
                                section.SubSections = subSections;
                                sections.Add(section);
                            }
                            else
                            {
                                if (IsOfflineSection(section))
                                {
                                    section.IsOffline = true;
                                }
                                sections.Add(section);
                            }
                        }

                        // The setter raises UserSectionsReSeted and hooks the new lists. The
                        // social bindings then read the new list, the list is persisted, and the
                        // version is saved last.
                        UserSections = sections;
                        InitializeSocialBind();
                        PersistUserSection();
                        SaveSyncVersion(e.Result.SectionVersion);
                    }
                }
            };
            // The failure is shown to the user only for Login and Register; the sync timestamp was
            // already advanced.
            task.Faulted += (sender, e) =>
            {
                if (syncType == SectionSyncType.Login || syncType == SectionSyncType.Register)
                {
                    ToastPrompt.Show("频道同步失败,请检查网络", null);
                }
            };
            task.Execute();
        }
        /// <summary>
        /// 3.1.0版本，修改社交关系获取
        /// </summary>
        public void SectionUpdateOf3_1_0_Version()
        {
            // One-time migration guarded by a persisted flag. The flag is set before the work
            // runs, so the work is never repeated, even if it throws.
            Boolean isSectionUpdateOf3_1_0_Version = PersistData.GetValueOrDefault<Boolean>("SectionUpdateOf3_1_0_Version", false);
            if (!isSectionUpdateOf3_1_0_Version)
            {
                PersistData.AddOrUpdateValue("SectionUpdateOf3_1_0_Version", true);
                InitializeSocialBind();
                ReaderFilter();
            }
        }
        /// <summary>
        /// Deselects each child, and each item whose SubSections is null, when its SectionType is
        /// "1", "11" or starts with "2", and persists only if something matched, which drops those
        /// items. An item with a non-null but empty SubSections list is treated as a parent and
        /// never checked itself. UserSections must not be null here, since the foreach runs without
        /// a check.
        /// </summary>
        private void ReaderFilter()
        {
            bool isExists = false;
            foreach (var item in UserSections)
            {
                if (item.SubSections != null)
                {
                    foreach (var subItem in item.SubSections)
                    {
                        if (subItem.SectionType == "1" || subItem.SectionType == "11" || subItem.SectionType.StartsWith("2"))
                        {
                            isExists = true;
                            subItem.IsSelect = false;
                        }
                    }
                }
                else
                {
                    if (item.SectionType == "1" || item.SectionType == "11" || item.SectionType.StartsWith("2"))
                    {
                        isExists = true;
                        item.IsSelect = false;
                    }
                }
            }
            if (isExists)
            {
                PersistUserSection();
            }

        }

        /// <summary>
        /// 初始化社交绑定
        /// </summary>
        public void InitializeSocialBind()
        {
            // An empty or null list leaves the existing social settings untouched.
            if (UserSections == null || UserSections.Count == 0)
            {
                return;
            }

            // Only top-level sections are looked up. Each result, which is null when that type is
            // absent, is passed to InitializeSocial, and the settings are saved once after all
            // three.
            Section miniblogSection = GetSocialSection(((int)XGSection.MoreBlogs).ToString());
            App.Settings.InitializeSocial(miniblogSection, false);
            Section albumSection = GetSocialSection(((int)XGSection.CenterPhoto).ToString());
            App.Settings.InitializeSocial(albumSection, false);
            Section blogSection = GetSocialSection(((int)XGSection.ThumbFeed).ToString());
            App.Settings.InitializeSocial(blogSection, false);
            App.Settings.Persist();
        }

        /// <summary>
        /// 构造频道同步参数
        /// </summary>
        /// <param name="syncType"></param>
        /// <param name="isUploadLocalSection"></param>
        /// <returns></returns>
        public SyncSectionBundle BuildSyncSectionBundle(SectionSyncType syncType, bool isUploadLocalSection)
        {
            // An empty version string is sent when no version has been stored yet.
            string version = PersistData.GetValueOrDefault<string>(SectionVersionKey, "");
            SyncSectionBundle bundle = new SyncSectionBundle()
            {
                SectionVersion = version
            };
            // IDList holds the local identities serialized to JSON and then Base64-encoded; it is
            // omitted when isUploadLocalSection is false. The account ID is added only while
            // logged on.
            if (isUploadLocalSection)
            {
                var list = SectionIdentifyAdapter();
                var json = JsonHelper.Serialize(list);
                bundle.IDList = TextUtils.ToBase64String(json);
            }
            if (App.Settings.IsLoggedOn)
            {
                bundle.CydaLinAccount = App.Settings.Account.ID;
            }
            return bundle;
        }

        /// <summary>
        /// 频道model适配
        /// </summary>
        /// <returns></returns>
        private List<SectionIdentify> SectionIdentifyAdapter()
        {
            // Flattens the tree into SectionIdentify entries: ParentID is "0" for top-level items
            // and the parent's SectionID for children. SelfBlog and SelfBox are skipped when
            // logged out, and the continue skips their children too; otherwise they are prefixed
            // with the account's SectionID. MoreUsers and Novel are prefixed with item.ID, so ID
            // "u7" and SectionID "42" give "u7$42". Children always go out with their plain
            // SectionID.
            List<SectionIdentify> list = new List<SectionIdentify>();
            if (UserSections != null)
            {

                foreach (var item in UserSections)
                {
                    string sectionID = string.Empty;
                    if (item.SectionType == ((int)XGSection.SelfBlog).ToString() || item.SectionType == ((int)XGSection.SelfBox).ToString())
                    {
                        if (!App.Settings.IsLoggedOn)
                        {
                            continue;
                        }
                        sectionID = string.Format("{0}${1}", App.Settings.Account.SectionID, item.SectionID);
                    }
                    else if (item.SectionType == ((int)XGSection.MoreUsers).ToString()
                         || item.SectionType == ((int)XGSection.Novel).ToString())
                    {
                        sectionID = string.Format("{0}${1}", item.ID, item.SectionID);
                    }
                    else
                    {
                        sectionID = item.SectionID;
                    }
                    SectionIdentify identify = new SectionIdentify()
                    {
                        SectionID = sectionID,
                        SectionType = item.SectionType,
                        ParentID = "0"
                    };
                    list.Add(identify);
                    if (item.SubSections != null && item.SubSections.Count > 0)
                    {
                        foreach (var subItem in item.SubSections)
                        {
                            var subIdentify = new SectionIdentify()
                            {
                                SectionID = subItem.SectionID,
                                SectionType = subItem.SectionType,
                                ParentID = item.SectionID
                            };
                            list.Add(subIdentify);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 频道model适配
        /// </summary>
        /// <param name="sectionLite"></param>
        /// <param name="isOffline"></param>
        /// <returns></returns>
        public Section SectionAdapter(SectionLite sectionLite, bool isOffline)
        {
            string sectionID = string.Empty;
            string prefixID = string.Empty;
            string title = string.Empty;
            // Reverses the prefixing done in SectionIdentifyAdapter: "u7$42" gives ID "u7" and
            // SectionID "42". Without a '$' the ID stays empty, and with several '$' only the
            // first two parts are used.
            if (sectionLite.SectionID.Contains('$'))
            {
                sectionID = sectionLite.SectionID.Split('$')[1];
                prefixID = sectionLite.SectionID.Split('$')[0];
            }
            else
            {
                sectionID = sectionLite.SectionID;
            }

            // MoreUsers and Novel take their title from ScreenName; every other type uses
            // SectionTitle.
            if (sectionLite.SectionType == ((int)XGSection.MoreUsers).ToString()
                || sectionLite.SectionType == ((int)XGSection.Novel).ToString())
            {
                title = sectionLite.ScreenName;
            }
            else
            {
                title = sectionLite.SectionTitle;
            }

            // Every adapted section comes out subscribed (IsSelect is true); only IsOffline
            // depends on the caller.
            Section section = new Section()
            {
                ID = prefixID,
                SectionID = sectionID,
                SectionType = sectionLite.SectionType,
                Avatar = sectionLite.Avatar,
                Title = title,
                TopicTags = sectionLite.TopicTags,
                Img = sectionLite.Img,
                Description = sectionLite.Description,
                IsSelect = true,
                IsOffline = isOffline,
            };
            return section;
        }

        /// <summary>
        /// 初始化频道
        /// </summary>
        public void InitSection()
        {
            // Fetches recommendations and adapts each one as offline, then adds the fixed entry
            // with SectionID "100" and SectionType "33" if it is missing. The result is applied
            // only if the user list is still empty when the reply arrives, so it never overwrites
            // a list loaded in the meantime. A null or empty reply changes nothing, and the fixed
            // entry is not added then either.
            ObservableCollection<Section> defaultUserSections = new ObservableCollection<Section>();
            GetRecommendBundle bundle = new GetRecommendBundle();
            GetRecommendHttpTask task = new GetRecommendHttpTask(bundle);
            task.Completed +=
                (sender, e) =>
                {
                    if (e.Result != null && e.Result.Count > 0)
                    {
                        foreach (var item in e.Result)
                        {
                            defaultUserSections.Add(SectionAdapter(item, true));
                        }
                        // The match needs both SectionID and SectionType to be equal.
                        var offlineSection = defaultUserSections.FirstOrDefault(item => item.SectionID.Equals("100") && item.SectionType.Equals("33"));
                        if (offlineSection == null)
                        {
                            defaultUserSections.Add(new Section()
                            {
                                SectionID = "100",
                                SectionType = "33",
                                Title = "今日热点",
                                IsSelect = true,
                                IsOffline = true,
                            });
                        }
                        if (UserSections == null || UserSections.Count <= 0)
                        {
                            UserSections = defaultUserSections;
                            PersistUserSection();
                        }

                    }
                };
            task.Execute();
        }

        private void SaveSyncVersion(string version)
        {
            PersistData.AddOrUpdateValue(SectionVersionKey, version);
        }

        /// <summary>
        /// 获取微博，微相册，拇指动态的Section
        /// </summary>
        /// <param name="sectionType"></param>
        /// <returns></returns>
        public Section GetSocialSection(String sectionType)
        {
            // Searches top-level items only, never children, and returns the first whose
            // SectionType equals the argument. It returns null when the argument is null, the list
            // is null or empty, or nothing matches.
            if (sectionType == null)
            {
                return null;
            }
            if (UserSections == null || UserSections.Count == 0)
            {
                return null;
            }
            return UserSections.FirstOrDefault(item => sectionType.Equals(item.SectionType));
        }
        /// <summary>
        /// 重置频道
        /// </summary>
        public void ResetSections()
        {
            // The empty list fires UserSectionsReSeted, and PersistUserSection then finds it empty
            // and deletes the cache file. Clearing the version makes the next sync send an empty
            // version.
            UserSections = new ObservableCollection<Section>();
            PersistUserSection();
            PersistData.AddOrUpdateValue(SectionVersionKey, "");
        }
    }
}
