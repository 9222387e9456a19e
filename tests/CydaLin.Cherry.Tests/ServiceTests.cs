/*
 * Runs service-layer tasks inside the started app. Run hooks Completed and Faulted, executes the
 * task and pumps the UI dispatcher until either fires, then asserts that the callback ran on the
 * UI thread and the task did not fault. Register builds a unique account for the section sync
 * test, which uploads a list and then asks for it back with and without the current version. The
 * last test cancels a local task while it runs and expects Canceled alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        static T Run<T>(AsyncTask<T> task)
        {
            bool done = false, onUiThread = false;
            T result = default(T);
            // Each handler records whether it ran on the UI dispatcher's thread, for the check
            // below.
            task.Completed += (s, e) => { result = e.Result; done = true; onUiThread = Deployment.Current.Dispatcher.CheckAccess(); };
            task.Faulted += (s, e) => { done = true; onUiThread = Deployment.Current.Dispatcher.CheckAccess(); };
            task.Execute();
            // Fails if neither event has fired within 10 seconds.
            Assert.True(Deployment.Current.Dispatcher.PumpUntil(() => done, TimeSpan.FromSeconds(10)));
            Assert.True(onUiThread);
            // A fault also ends the wait, but it fails the test here, so a default result never
            // reaches the caller.
            Assert.False(task.IsFaulted);
            return result;
        }

        static Account Register(string name)
        {
            name = TestPhone.Unique(name);
            var result = Run(new UserRegisterHttpTask(new UserRegisterBundle { Email = name + "@mail.example", NickName = name, Password = "secret1" }));
            // The server's message is shown when registration fails.
            Assert.True(result.IsSuccessed, result.Message);
            return result.Account;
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
            // An empty version together with an IDList uploads the list; the reply carries no
            // data.
            var upload = new SyncSectionBundle { SectionVersion = "", IDList = TextUtils.ToBase64String(JsonHelper.Serialize(list)), CydaLinAccount = account.ID };
            SyncSection uploaded = Run(new SyncSectionHttpTask(upload));
            Assert.Empty(uploaded.Data);

            // Without an IDList, the empty version gets the list back in the order it was
            // uploaded.
            SyncSection synced = Run(new SyncSectionHttpTask(new SyncSectionBundle { SectionVersion = "", CydaLinAccount = account.ID }));
            Assert.Equal(uploaded.SectionVersion, synced.SectionVersion);
            Assert.Equal(new[] { "8001", "2001" }, synced.Data.Select(s => s.SectionID));
            Assert.Equal("国内新闻", synced.Data[0].SectionTitle);

            // Once the version is current there is nothing to hand back.
            Assert.Empty(Run(new SyncSectionHttpTask(new SyncSectionBundle { SectionVersion = synced.SectionVersion, CydaLinAccount = account.ID })).Data);
        }

        [Fact]
        public void ALocalTaskCancelledWhileItRuns_RaisesCanceledAndNothingMore()
        {
            var phone = TestPhone.Start();
            var events = new List<string>();
            var task = new GetUserSectionLocalTask();
            task.Completed += (s, e) => events.Add("Completed");
            task.Faulted += (s, e) => events.Add("Faulted");
            task.Canceled += (s, e) => events.Add("Canceled");
            // the worker's end is counted as pending, so the run waits for it
            phone.Run(() => { task.Execute(); task.Cancel(); });
            // Neither Completed nor Faulted follows the cancel.
            Assert.Equal(new[] { "Canceled" }, events);
        }
    }
}
