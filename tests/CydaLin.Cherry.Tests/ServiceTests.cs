using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.LocalTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    /// <summary>
    /// The rules the jobs rest on in the service layer, each task built and run in the started app as it
    /// does: the request goes through the proxy to CherryServer and the callbacks come back on the UI dispatcher.
    /// </summary>
    public class ServiceTests
    {
        static readonly StatusGetBundle News = new StatusGetBundle { Count = "10", SectionID = "8001", SectionType = "0", IsShowContent = "1" };

        static T Run<T>(AsyncTask<T> task, bool faults = false)
        {
            bool done = false, onUiThread = false;
            T result = default(T);
            task.Completed += (s, e) => { result = e.Result; done = true; onUiThread = Deployment.Current.Dispatcher.CheckAccess(); };
            task.Faulted += (s, e) => { done = true; onUiThread = Deployment.Current.Dispatcher.CheckAccess(); };
            task.Execute();
            Assert.True(Deployment.Current.Dispatcher.PumpUntil(() => done, TimeSpan.FromSeconds(10)));
            Assert.True(onUiThread);
            Assert.Equal(faults, task.IsFaulted);
            return result;
        }

        static Account Register(string name)
        {
            name = TestPhone.Unique(name);
            var result = Run(new UserRegisterHttpTask(new UserRegisterBundle { Email = name + "@mail.example", NickName = name, Password = "secret1" }));
            Assert.True(result.IsSuccessed, result.Message);
            return result.Account;
        }

        [Fact]
        public void StatusList_ComesNewestFirst_AndIsKeptInTheLocalCache()
        {
            TestPhone.Start();
            var statuses = Run(new GetStatusHttpTask(News));

            Assert.Equal(4, statuses.Count);
            Assert.All(statuses, s => Assert.Equal("8001", s.SectionID));
            Assert.Equal("全国多地迎来今冬首场降雪", statuses[0].LinkContent.Title);
            Assert.Contains("<p>", statuses[0].LinkContent.Content);
            Assert.True(long.Parse(statuses[0].Time) > long.Parse(statuses[1].Time));
            var newer = Run(new GetStatusHttpTask(new StatusGetBundle { Count = "10", SectionID = "8001", SectionType = "0", IsShowContent = "0", SinceID = statuses[1].Time }));
            Assert.Equal(statuses[0].ID, newer.Single().ID);

            Assert.True(Run(new SaveStatusLocalTask(News, statuses)));
            var cached = Run(new GetStatusLocalTask(News));
            Assert.Equal(statuses.Select(s => s.ID), cached.Select(s => s.ID));
        }

        [Fact]
        public void ServerError_FaultsTheTask_WhileTheLocalCacheStillAnswers()
        {
            TestPhone.Start();
            Run(new SaveStatusLocalTask(News, Run(new GetStatusHttpTask(News))));

            int port = TestServer.FreePort();
            var failing = new HttpListener();
            failing.Prefixes.Add("http://*:" + port + "/");
            failing.Start();
            failing.BeginGetContext(r => { var c = failing.EndGetContext(r); c.Response.StatusCode = 500; c.Response.Close(); }, null);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            try
            {
                Exception error = null;
                var task = new GetStatusHttpTask(News);
                task.Faulted += (s, e) => error = e.Error;
                Assert.Null(Run(task, faults: true));
                Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)Assert.IsType<WebException>(error).Response).StatusCode);
            }
            finally
            {
                TestServer.UseProxy();
                failing.Close();
            }
            Assert.Equal(4, Run(new GetStatusLocalTask(News)).Count);
        }

        [Fact]
        public void Favourites_AreToggledLocally_UploadedListedAndRemovedOnTheServer()
        {
            TestPhone.Start();
            Account account = Register("fav");
            Status status = Run(new GetStatusHttpTask(News))[1];
            Assert.True(Run(new FavoriteStatusLocalTask(new List<Status> { status })));
            Assert.Equal(status.ID, Run(new GetFavoritesStatusLocalTask()).Single().ID);

            var ids = new List<StatusIdentify> { new StatusIdentify { SectionID = account.SectionID, SectionType = account.SectionType, StatusID = status.ID, Time = status.Time } };
            var sync = new SyncFavoriteBundle { IDList = TextUtils.ToBase64String(JsonHelper.Serialize(ids)), CydaLinAccount = account.ID };
            Assert.True(Run(new SyncFavoriteHttpTask(sync)).Results);

            var get = new GetFavoritesBundle { CydaLinAccount = account.ID, Count = 30, SectionID = account.SectionID, SectionType = account.SectionType, IsShowContent = 1 };
            var favourites = Run(new GetFavoritesHttpTask(get));
            Assert.Equal(status.ID, favourites.Single().ID);
            Assert.Equal("1", favourites[0].IsFav);
            get.MaxID = favourites[0].Time;
            Assert.Empty(Run(new GetFavoritesHttpTask(get)));

            Assert.True(Run(new SyncDestroyfavHttpTask(sync)).Results);
            get.MaxID = null;
            Assert.Empty(Run(new GetFavoritesHttpTask(get)));
            Assert.False(Run(new FavoriteStatusLocalTask(new List<Status> { status })));
            Assert.Empty(Run(new GetFavoritesStatusLocalTask()));
        }

        [Fact]
        public void SectionSync_UploadsTheListThenHandsItBackUntilTheVersionIsCurrent()
        {
            TestPhone.Start();
            Account account = Register("sync");
            var list = new List<SectionIdentify>
            {
                new SectionIdentify { SectionID = "8001", SectionType = "0", ParentID = "0" },
                new SectionIdentify { SectionID = "2001", SectionType = "1", ParentID = "0" }
            };
            var upload = new SyncSectionBundle { SectionVersion = "", IDList = TextUtils.ToBase64String(JsonHelper.Serialize(list)), CydaLinAccount = account.ID };
            SyncSection uploaded = Run(new SyncSectionHttpTask(upload));
            Assert.Empty(uploaded.Data);

            SyncSection synced = Run(new SyncSectionHttpTask(new SyncSectionBundle { SectionVersion = "", CydaLinAccount = account.ID }));
            Assert.Equal(uploaded.SectionVersion, synced.SectionVersion);
            Assert.Equal(new[] { "8001", "2001" }, synced.Data.Select(s => s.SectionID));
            Assert.Equal("国内新闻", synced.Data[0].SectionTitle);

            Assert.Empty(Run(new SyncSectionHttpTask(new SyncSectionBundle { SectionVersion = synced.SectionVersion, CydaLinAccount = account.ID })).Data);
        }
    }
}
