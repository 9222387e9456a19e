/*
 * Runs as the app's background agent: at most once every 90 minutes it rotates the lock screen
 * image among cached cover pictures and refreshes pinned section and topic tiles from the web API.
 * OnInvoke checks a persisted timestamp, then calls UpdateLockScreen synchronously and
 * UpdateAllTile. UpdateAllTile uses GetUpdateTile to parse each pinned tile's navigation URI into
 * a section type and ID, then calls LoadNewMessage once per tile. The download handlers share
 * static counters under a lock, and the handler that brings the count to the expected total calls
 * NotifyComplete on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.ScheduledAgent.Common;
using CydaLin.Cherry.ScheduledAgent.Models;
using System.Net;
using Microsoft.Phone.Info;
using System.ServiceModel.Web;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.ScheduledAgent
{
    public class ScheduledAgent : ScheduledTaskAgent
    {

        /// <summary>
        /// Format template in which {0} receives the section type and {1} the section ID; the other
        /// query keys carry no values.
        /// </summary>
        private const string api_url = "http://api.cydalin.com/i/views/livetile.json?key&devicetype&version&udid&sectiontype={0}&sectionid={1}";

        /// <summary>
        /// Number of tiles expected to answer in this run; UpdateAllTile sets it and each
        /// completion handler compares responseCount against it.
        /// </summary>
        static int updateCount = 0;
        static int responseCount = 0;
        /// <summary>
        /// LiveTile任务名字，主应用也要用
        /// </summary>
        private const string LiveTileTask = "CherryLiveTileTask";
        //90 分钟间隔
        private const long UpdateHotThreadTimeSpan = 3600000000L*15L;
        /// <summary>
        /// Guards the increment and check of responseCount across concurrent download callbacks, so
        /// the equality test with updateCount is met once.
        /// </summary>
        static readonly object syncResponseCountLock = new object();
        /// <summary>
        /// Static and volatile so the UnhandledException handler is attached only on the first
        /// agent construction in the process.
        /// </summary>
        private static volatile bool _classInitialized;

        /// <remarks>
        /// ScheduledAgent 构造函数，初始化 UnhandledException 处理程序
        /// </remarks>
        public ScheduledAgent()
        {
            if (!_classInitialized)
            {
                _classInitialized = true;
                // 订阅托管的异常处理程序
                Deployment.Current.Dispatcher.BeginInvoke(delegate
                {
                    Application.Current.UnhandledException += ScheduledAgent_UnhandledException;
                });
            }
        }

        /// 应用程序的托管异常处理程序
        private void ScheduledAgent_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Only breaks into an attached debugger; the exception is not marked handled here.
            if (Debugger.IsAttached)
            {
                // 出现未处理的异常; 强行进入调试器
                Debugger.Break();
            }
        }

        /// <summary>
        /// 执行计划任务
        /// </summary>
        /// <param name="task">
        /// 调用的任务
        /// </param>
        /// <remarks>
        /// 定期调用此方法
        /// </remarks>
        protected override void OnInvoke(ScheduledTask task)
        {
            // A tick is 100 ns, so the span is 3,600,000,000 × 15 ticks, which is 90 minutes.
            // Defaulting the stored time to now minus that span makes the first run ever see a gap
            // of at least 90 minutes and pass the check below.
            long now = (DateTime.Now.Ticks - UpdateHotThreadTimeSpan);
            long LastScheduledAgentUpdateTime = PersistData.GetValueOrDefault<long>("LastScheduledAgentUpdateTime", now);
            var currentTime = DateTime.Now;
            // A run within 90 minutes of the last recorded update finishes at once without
            // touching tiles or the lock screen.
            if ((currentTime.Ticks - LastScheduledAgentUpdateTime) < UpdateHotThreadTimeSpan)
            {
                NotifyComplete();
                return;
            }
            if (task.Name == LiveTileTask)
            {
                // The timestamp is stored before the work starts, so a run that fails midway still
                // holds off the next one for 90 minutes.
                PersistData.AddOrUpdateValue("LastScheduledAgentUpdateTime", DateTime.Now.Ticks);
                // Runs synchronously, before any tile download is started.
                UpdateLockScreen();
                UpdateAllTile();
            }
        }

        private void UpdateAllTile()
        {
            List<Models.UpdateTile> shellTiles = GetUpdateTile();
            // With no matching tiles no download callback would ever complete the agent, so it is
            // completed here.
            if (shellTiles.Count == 0)
            {
                NotifyComplete();
                return;
            }
            // The counters are static and reset on each run; every completion handler increments
            // responseCount and compares it with updateCount.
            updateCount = shellTiles.Count;
            responseCount = 0;
            foreach (Models.UpdateTile tile in shellTiles)
            {
                LoadNewMessage(tile);
            }
            
        }

        /// <summary>
        /// Builds one UpdateTile per recognized pinned tile and returns an empty list rather than
        /// null when none match.
        /// </summary>
        private List<Models.UpdateTile> GetUpdateTile()
        {
            List<Models.UpdateTile> updateTile = new List<UpdateTile>();
            
            // Only tiles whose navigation URI begins with one of the three page paths below are
            // collected; all others are skipped.
            foreach (ShellTile tile in ShellTile.ActiveTiles)
            {
                string nav = tile.NavigationUri.OriginalString;
                if (nav.StartsWith("/SectionPage.xaml"))
                {
                    // Example: "/SectionPage.xaml?X=12_345&y=1" gives s
                    // "/SectionPage.xaml?X=12_345", value "12_345" and index 2, so the type is
                    // "12" and the ID is "345". The first query value must hold the type and ID
                    // joined by its first underscore.
                    string s = nav.Split('&')[0];
                    string sectionTypeAndSectionID = s.Split('=')[1];
                    int index = sectionTypeAndSectionID.IndexOf("_");
                    string SectionType = sectionTypeAndSectionID.Substring(0, index);
                    string SectionID = sectionTypeAndSectionID.Substring(index + 1, sectionTypeAndSectionID.Length - index-1);
                    updateTile.Add(new Models.UpdateTile { SectionID = SectionID, SectionType = SectionType, Tile = tile });
                }
                else if (nav.StartsWith("/TopicDetailsPage.xaml"))
                {
                    // Topic tiles take the first query value as the ID and a fixed section type of
                    // "32".
                    string SectionID = nav.Split('&')[0].Split('=')[1];
                    updateTile.Add(new Models.UpdateTile { SectionID = SectionID, SectionType = "32", Tile = tile });
                }
                else if (nav.StartsWith("/SectionImagePage.xaml"))
                {
                    string[] navs = nav.Split('&');
                    string SectionID = string.Empty;
                    string SectionType = string.Empty;
                    // Parameters are matched by name prefix in any order; a missing one stays an
                    // empty string and is still sent to the API.
                    for (int i = 0; i < navs.Length; i++)
                    {
                        if (navs[i].StartsWith("SectionID"))
                            SectionID = navs[i].Split('=')[1];
                        else if (navs[i].StartsWith("SectionType"))
                            SectionType = navs[i].Split('=')[1];
                    }
                    updateTile.Add(new Models.UpdateTile { SectionID = SectionID, SectionType = SectionType, Tile = tile });
                }
            }
            return updateTile;
        }

        private void LoadNewMessage(Models.UpdateTile item)
        {
            WebClient w = new WebClient();
            // One WebClient per tile, so downloads run in parallel and may finish in any order.
            w.DownloadStringAsync(new Uri(string.Format(api_url, item.SectionType, item.SectionID), UriKind.Absolute));
            w.DownloadStringCompleted += (sender, e) =>
            {
                lock (syncResponseCountLock)
                {
                    // Counted before the result is checked, so failed or empty responses still
                    // count toward completion.
                    responseCount++;
                    if (e.Error == null && !string.IsNullOrEmpty(e.Result))
                    {
                        MessageItem message = JsonHelper.Deserialize<MessageItem>(e.Result);
                        if (message != null)
                        {
                            // The tile update is queued on the dispatcher instead of running in
                            // the download callback.
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                TileHelper.UpdateShellTile(item, message);
                            });
                        }

                    }
                    if (responseCount == updateCount)
                    {
                        // Only the handler whose increment reaches updateCount completes the
                        // agent.
                        Deployment.Current.Dispatcher.BeginInvoke(() => NotifyComplete());
                    }
                }
            };
        }

        private void UpdateLockScreen()
        {
            // The lock screen is left alone unless this app is the current lock screen image
            // provider.
            bool isProvider = Windows.Phone.System.UserProfile.LockScreenManager.IsProvidedByCurrentApplication;
            if (!isProvider)
            {
                return;
            }

            string status = IsolatedStorageFileUtils.ReadFile("/Cherry/Others/cover_status");
            // The cover list is JSON cached in isolated storage; a null or empty result ends the
            // method.
            ObservableCollection<CoverStatus> cover_status = JsonHelper.Deserialize<ObservableCollection<CoverStatus>>(status);
            if (cover_status == null || cover_status.Count==0)
            {
                return;
            }


            // Lowercased so it matches the all-lowercase path built for each cover below;
            // current_index stays -1 when the current image is none of the covers.
            string logpath = Windows.Phone.System.UserProfile.LockScreen.GetImageUri().ToString().ToLower();
            int current_index = -1;
            for (int i=0; i < cover_status.Count;i++)
            {
                string path = "ms-appdata:///local/cherry/coverpage/"+ CherryMD5Core.GetHashString(cover_status[i].OriginalImageUrl).ToLower()+".jpg";
                if (logpath.Equals(path))
                {
                    current_index = i;
                    break;
                }
            }


            string loadingpath = string.Empty;
            for (int i = 0; i < cover_status.Count; i++)
            {
                // Walks the covers cyclically, starting after the current one. Example: with 3
                // covers and current_index 1 it tries 2, 0 and then 1; with -1 it tries 0, 1 and
                // 2. The current image is tried last, so it is reused only when no other cover
                // file exists.
                int nextIndex = (++current_index) % cover_status.Count;
                string path = "Cherry/CoverPage/" + CherryMD5Core.GetHashString(cover_status[nextIndex].OriginalImageUrl).ToLower() + ".jpg";
                if (IsolatedStorageFileUtils.FileExists(path))
                {
                    loadingpath = "ms-appdata:///local/"+path;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(loadingpath))
            {
                // Any exception from building the URI or setting the image is caught and ignored.
                try
                {
                    Uri a = new Uri(loadingpath,UriKind.Absolute);
                    Windows.Phone.System.UserProfile.LockScreen.SetImageUri(a);
                }
                catch (Exception)
                { 

                }
            }
            
        }
    }
}
