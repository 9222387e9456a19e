using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Phone.Helper;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    using Phone = PhoneHost.Phone;

    /// <summary>The steps the job tests share: the start on a clean phone, the first-run wizard and the account forms.</summary>
    static class TestPhone
    {
        /// <summary>A fresh install started with the proxy on the test server.</summary>
        public static Phone Start()
        {
            TestServer.UseProxy();
            return Phone.Start(true);
        }

        /// <summary>First run: the wizard's "完成" with its preselected channels (the interests at these places toggled).</summary>
        public static Phone StartThroughWizard(params int[] toggled)
        {
            var phone = Start();
            phone.Tap("btnInterested");
            foreach (int i in toggled) phone.Tap("interestedItem#" + i);
            phone.Tap("btnComplete");
            return phone;
        }

        /// <summary>From the wizard, signing in to the seeded account, whose channels (a group among them) come down and show at home.</summary>
        public static void LogInAsReader(Phone phone)
        {
            phone.Tap("btnLogin");
            LogIn(phone, "reader", "cherry");
            Assert.True(phone.WaitFor(() => phone.Page is MainPage && UserSectionHelper.Instance.UserSections != null
                && UserSectionHelper.Instance.UserSections.Any(x => x.SubSections != null)));
        }

        /// <summary>Opens a channel as its pinned tile does (the id is the identity's last part); its list.</summary>
        public static ListBox OpenChannel(Phone phone, string identity, string title)
        {
            phone.Navigate("/SectionPage.xaml?section_identity=" + identity + "&section_title=" + title + "&section_id=" + identity.Substring(identity.LastIndexOf('_') + 1));
            return phone.Find<ListBox>("LbStatuses");
        }

        /// <summary>On the login page: the register form (its second pivot item), sent.</summary>
        public static void SignUp(Phone phone, string email, string nick, string password)
        {
            phone.Select("PivotMain", 1);
            phone.Text("phoneTxtRegEmail", email);
            phone.Text("phoneTxtRegUserName", nick);
            phone.Text("txtRegPwd", password);
            phone.Tap("确定");
        }

        /// <summary>On a login page: the account and password, sent with the app-bar button of that text.</summary>
        public static void LogIn(Phone phone, string user, string password, string send = "确定")
        {
            phone.Text("phoneTxtUserNameOrEmail", user);
            phone.Text("txtLoginPwd", password);
            phone.Tap(send);
        }

        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }

    /// <summary>The toasts the app shows while a test runs.</summary>
    sealed class ToastLog : List<string>, IDisposable
    {
        public ToastLog()
        {
            ToastPrompt.Shown += Shown;
        }

        void Shown(object sender, EventArgs e)
        {
            Add(((ToastPrompt)sender).Message);
        }

        public void Dispose()
        {
            ToastPrompt.Shown -= Shown;
        }
    }

    /// <summary>The message boxes the app shows while a test runs (each answered OK).</summary>
    sealed class MessageLog : IDisposable
    {
        public readonly List<string> Texts = new List<string>(), Captions = new List<string>();

        public MessageLog()
        {
            MessageBox.Shown += Shown;
        }

        void Shown(string text, string caption)
        {
            Texts.Add(text);
            Captions.Add(caption);
        }

        public void Dispose()
        {
            MessageBox.Shown -= Shown;
        }
    }
}
