// Part of the start (stubs/PhoneHost): the phone's part of running the app, shared by the start and the tests.
// It sets up the stand-in phone, creates the real App, raises the lifetime events, navigates to the manifest's
// first page, and does what a finger or a key would, each on the UI thread, pumping the dispatcher until idle.
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    public sealed class Phone
    {
        private static readonly TimeSpan Idle = TimeSpan.FromSeconds(30);
        private readonly XElement manifest;

        public App App { get; private set; }

        private Phone()
        {
            manifest = XElement.Load(typeof(App).Assembly.GetManifestResourceStream("WMAppManifest.xml"));
        }

        /// <summary>Starts the app as the phone does: a fresh process (clean=true also empties the store first).</summary>
        public static Phone Start(bool clean)
        {
            Deployment.Reset();
            if (clean) IsolatedStorageFile.GetUserStoreForApplication().Remove();
            ForgetProcessState();
            var phone = new Phone();
            string firstPage = phone.manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            phone.Run(() =>
            {
                phone.App = new App();
                PhoneApplicationService.Current.RaiseLaunching();
                phone.App.RootFrame.Navigate(new Uri("/" + firstPage, UriKind.Relative));
            });
            return phone;
        }

        /// <summary>What a new process would not hold: the project's static contexts, single instances and caches.</summary>
        private static void ForgetProcessState()
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("CydaLin.Cherry.")))
                foreach (Type type in a.GetTypes().Where(t => !t.ContainsGenericParameters))
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                        if (!f.IsInitOnly && !f.IsLiteral && !f.FieldType.IsValueType
                            && f.FieldType.Assembly.GetName().Name.StartsWith("CydaLin.Cherry."))
                            f.SetValue(null, null);
        }

        public PhoneApplicationPage Page
        {
            get { return App.RootFrame.Content as PhoneApplicationPage; }
        }

        public void Run(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(action);
            Deployment.Current.Dispatcher.PumpUntilIdle(Idle);
        }

        /// <summary>Pumps until done() holds (timers included), false after the timeout.</summary>
        public bool WaitFor(Func<bool> done, int seconds = 10)
        {
            return Deployment.Current.Dispatcher.PumpUntil(done, TimeSpan.FromSeconds(seconds));
        }

        public void Navigate(string uri)
        {
            Run(() => App.RootFrame.Navigate(new Uri(uri, UriKind.Relative)));
        }

        public void Tap(string name)
        {
            object target = Find(name);
            MethodInfo click = target.GetType().GetMethod("PerformClick", Type.EmptyTypes);
            Run(() =>
            {
                if (click != null) click.Invoke(target, null);
                else ((UIElement)target).RaiseTap();
            });
        }

        public void Text(string name, string value)
        {
            object target = Find(name);
            Run(() => target.GetType().GetProperty(target is PasswordBox ? "Password" : "Text").SetValue(target, value));
        }

        public void Key(string name, Key key)
        {
            var target = (UIElement)Find(name);
            Run(() => target.RaiseKey(key));
        }

        public void Select(string name, int index)
        {
            object target = Find(name);
            Run(() => target.GetType().GetProperty("SelectedIndex").SetValue(target, index));
        }

        /// <summary>A finger swipes left (to the next item) or right (back to the previous one).</summary>
        public void Swipe(string name, bool left)
        {
            object target = Find(name);
            var pager = target as ScrollContent;
            var view = target as ContentViewControl;
            Run(() =>
            {
                if (pager != null) pager.Scroll(left ? Snapping.Next : Snapping.Prev);
                else if (view != null) view.Scroll(left ? Snapping.Next : Snapping.Prev, 400);
                else ((UIElement)target).RaiseSwipe(left ? -300 : 300);
            });
        }

        public bool Back()
        {
            bool stays = false;
            Run(() => stays = App.RootFrame.PressBack());
            return stays;
        }

        public void Deactivate()
        {
            Run(() => PhoneApplicationService.Current.RaiseDeactivated());
        }

        public void Activate()
        {
            Run(() => PhoneApplicationService.Current.RaiseActivated());
        }

        public void Quit()
        {
            Run(() => PhoneApplicationService.Current.RaiseClosing());
        }

        /// <summary>Runs the background agent the manifest names, as the phone does when its task is due.</summary>
        public AgentExitReason RunAgent()
        {
            XElement agent = manifest.Descendants("BackgroundServiceAgent").First();
            return ScheduledActionService.RunAgent(agent.Attribute("Name").Value,
                agent.Attribute("Source").Value, agent.Attribute("Type").Value);
        }

        /// <summary>An element of the page by x:Name (NAME, or NAME#N for the Nth shown), or an app-bar button or menu item by its text.</summary>
        public object Find(string name)
        {
            string[] parts = name.Split('#');
            int nth = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            FrameworkElement found = Walk(Page).Where(e => e.Name == parts[0] && Shown(e)).Skip(nth).FirstOrDefault();
            if (found != null) return found;
            if (Page.ApplicationBar != null)
                foreach (ApplicationBarMenuItem item in AppBarItems())
                    if (item.Text == parts[0]) return item;
            throw new ArgumentException("no element " + name + " on " + Page.GetType().Name);
        }

        public T Find<T>(string name)
        {
            return (T)Find(name);
        }

        private IEnumerable<ApplicationBarMenuItem> AppBarItems()
        {
            return Page.ApplicationBar.Buttons.Cast<ApplicationBarMenuItem>().Concat(Page.ApplicationBar.MenuItems.Cast<ApplicationBarMenuItem>());
        }

        public static IEnumerable<FrameworkElement> Walk(DependencyObject root)
        {
            if (root == null) yield break;
            if (root is FrameworkElement) yield return (FrameworkElement)root;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
                foreach (FrameworkElement e in Walk(VisualTreeHelper.GetChild(root, i)))
                    yield return e;
        }

        private static bool Shown(DependencyObject e)
        {
            for (DependencyObject p = e; p != null; p = VisualTreeHelper.GetParent(p))
                if (p is UIElement && ((UIElement)p).Visibility != Visibility.Visible) return false;
            return true;
        }

        /// <summary>The texts shown inside an element, in tree order.</summary>
        public static IEnumerable<string> Texts(DependencyObject root)
        {
            return Walk(root).OfType<TextBlock>().Where(t => !string.IsNullOrEmpty(t.Text) && Shown(t)).Select(t => t.Text);
        }

        /// <summary>The page as a person sees it: its type, then each named element shown with its text, state or items.</summary>
        public string Show()
        {
            var s = new StringBuilder();
            PhoneApplicationPage page = Page;
            if (page == null) return "[page] none\n";
            s.AppendLine("[page] " + page.GetType().Name + " " + App.RootFrame.CurrentSource);
            foreach (FrameworkElement e in Walk(page).Where(e => !string.IsNullOrEmpty(e.Name) && Shown(e)))
            {
                string state = State(e);
                s.AppendLine("  " + e.Name + " (" + e.GetType().Name + ")" + (state.Length > 0 ? ": " + state : ""));
            }
            if (page.ApplicationBar != null && page.ApplicationBar.IsVisible)
                foreach (ApplicationBarMenuItem item in AppBarItems())
                    s.AppendLine("  [appbar] " + item.Text);
            return s.ToString();
        }

        private static string State(FrameworkElement e)
        {
            var parts = new List<string>();
            foreach (string prop in new[] { "Text", "IsChecked", "Value", "SelectedIndex", "Source" })
            {
                PropertyInfo p = e.GetType().GetProperty(prop);
                object v = p != null ? p.GetValue(e) : null;
                if (v is BitmapImage) v = ((BitmapImage)v).UriSource;
                if (v is ImageSource) continue;
                if (v != null && !(v is string && ((string)v).Length == 0)) parts.Add(prop + "=" + v);
            }
            var cc = e as ContentControl;
            if (cc != null && cc.Content is string) parts.Add("Content=" + cc.Content);
            var items = e as ItemsControl;
            if (items != null)
            {
                parts.Add(items.Items.Count + " items");
                for (int i = 0; i < items.Items.Count; i++)
                {
                    string texts = string.Join(" | ", Texts(items.ItemContainerGenerator.ContainerFromIndex(i)));
                    parts.Add("\n    [" + i + "] " + (texts.Length > 0 ? texts : Convert.ToString(items.Items[i])));
                }
            }
            return string.Join(", ", parts).Replace(", \n", "\n");
        }
    }
}
