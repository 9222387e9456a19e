// The start: stands in for the phone that starts the app. It sets up the stand-in phone, creates the
// real App, raises Launching, navigates to the manifest's first page, then reads lines from standard input
// and does what a finger or a key would:
//   show | tap NAME | text NAME VALUE | key NAME KEY | select NAME INDEX | swipe NAME left|right
//   back | deactivate | activate | agent | quit
// Each command runs on the UI thread; the dispatcher is then pumped until idle and the page is printed.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace PhoneHost
{
    public static class Program
    {
        private static readonly TimeSpan Idle = TimeSpan.FromSeconds(20);
        private static CydaLin.Cherry.Phone.App app;

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            Deployment.Reset();
            MessageBox.Shown += (text, caption) => Console.WriteLine("[message] " + caption + " " + text);
            TaskLog.Shown += line => Console.WriteLine("[task] " + line);
            XElement manifest = XElement.Load(typeof(CydaLin.Cherry.Phone.App).Assembly
                .GetManifestResourceStream("WMAppManifest.xml"));
            string firstPage = manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;

            Run(() =>
            {
                app = new CydaLin.Cherry.Phone.App();
                PhoneApplicationService.Current.RaiseLaunching();
                app.RootFrame.Navigate(new Uri("/" + firstPage, UriKind.Relative));
            });
            Show();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try
                {
                    if (!Command(words, manifest)) break;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[error] " + ex.GetBaseException().Message);
                }
            }
            return 0;
        }

        private static bool Command(string[] w, XElement manifest)
        {
            switch (w[0])
            {
                case "show":
                    break;
                case "tap":
                    Run(() => Tap(Find(w[1])));
                    break;
                case "text":
                    Run(() => SetProperty(Find(w[1]), Find(w[1]) is PasswordBox ? "Password" : "Text", w.Length > 2 ? w[2] : ""));
                    break;
                case "key":
                    Run(() => ((UIElement)Find(w[1])).RaiseKey((Key)Enum.Parse(typeof(Key), w[2], true)));
                    break;
                case "select":
                    Run(() => SetProperty(Find(w[1]), "SelectedIndex", int.Parse(w[2])));
                    break;
                case "swipe":
                    Run(() => Swipe((UIElement)Find(w[1]), w[2] == "left"));
                    break;
                case "back":
                    bool stays = false;
                    Run(() => stays = app.RootFrame.PressBack());
                    if (!stays) return Quit();
                    break;
                case "deactivate":
                    Run(() => PhoneApplicationService.Current.RaiseDeactivated());
                    return true;
                case "activate":
                    Run(() => PhoneApplicationService.Current.RaiseActivated());
                    break;
                case "agent":
                    XElement agent = manifest.Descendants("BackgroundServiceAgent").First();
                    Console.WriteLine("[agent] " + ScheduledActionService.RunAgent(agent.Attribute("Name").Value,
                        agent.Attribute("Source").Value, agent.Attribute("Type").Value));
                    break;
                case "quit":
                    return Quit();
                default:
                    Console.WriteLine("[error] unknown command " + w[0]);
                    return true;
            }
            Show();
            return true;
        }

        private static bool Quit()
        {
            Run(() => PhoneApplicationService.Current.RaiseClosing());
            Console.WriteLine("[closed]");
            return false;
        }

        private static void Run(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(action);
            Deployment.Current.Dispatcher.PumpUntilIdle(Idle);
        }

        private static void Tap(object target)
        {
            MethodInfo click = target.GetType().GetMethod("PerformClick", Type.EmptyTypes);
            if (click != null) click.Invoke(target, null);
            else ((UIElement)target).RaiseTap();
        }

        private static void Swipe(UIElement target, bool left)
        {
            // a flick: the finger goes 300 px to the left (next) or to the right (previous)
            target.GetType().GetMethod("PerformFlick").Invoke(target, new object[] { left ? -300.0 : 300.0 });
        }

        private static void SetProperty(object target, string name, object value)
        {
            target.GetType().GetProperty(name).SetValue(target, value);
        }

        private static PhoneApplicationPage Page
        {
            get { return app.RootFrame.Content as PhoneApplicationPage; }
        }

        /// <summary>An element by x:Name (NAME or NAME#N for the Nth), or an app-bar button or menu item by its text.</summary>
        private static object Find(string name)
        {
            string[] parts = name.Split('#');
            int nth = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            var found = Walk(Page).Where(e => e.Name == parts[0] && e.Visibility == Visibility.Visible).Skip(nth).FirstOrDefault();
            if (found != null) return found;
            if (Page.ApplicationBar != null)
            {
                foreach (object item in Page.ApplicationBar.Buttons.Cast<object>().Concat(Page.ApplicationBar.MenuItems.Cast<object>()))
                    if (((IApplicationBarMenuItem)item).Text == parts[0]) return item;
            }
            throw new ArgumentException("no element " + name + " on " + Page.GetType().Name);
        }

        private static System.Collections.Generic.IEnumerable<FrameworkElement> Walk(DependencyObject root)
        {
            if (root == null) yield break;
            if (root is FrameworkElement) yield return (FrameworkElement)root;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
                foreach (FrameworkElement e in Walk(VisualTreeHelper.GetChild(root, i)))
                    yield return e;
        }

        private static void Show()
        {
            PhoneApplicationPage page = Page;
            if (page == null) { Console.WriteLine("[page] none"); return; }
            Console.WriteLine("[page] " + page.GetType().Name + " " + app.RootFrame.CurrentSource);
            foreach (FrameworkElement e in Walk(page).Where(e => !string.IsNullOrEmpty(e.Name) && Shown(e)))
            {
                string state = State(e);
                Console.WriteLine("  " + e.Name + " (" + e.GetType().Name + ")" + (state.Length > 0 ? ": " + state : ""));
            }
            if (page.ApplicationBar != null && page.ApplicationBar.IsVisible)
            {
                foreach (IApplicationBarMenuItem item in page.ApplicationBar.Buttons.Cast<IApplicationBarMenuItem>()
                    .Concat(page.ApplicationBar.MenuItems.Cast<IApplicationBarMenuItem>()))
                    Console.WriteLine("  [appbar] " + item.Text);
            }
        }

        private static bool Shown(FrameworkElement e)
        {
            for (DependencyObject p = e; p != null; p = VisualTreeHelper.GetParent(p))
                if (p is UIElement && ((UIElement)p).Visibility != Visibility.Visible) return false;
            return true;
        }

        /// <summary>What a person sees of an element: its text, its value, or its items.</summary>
        private static string State(FrameworkElement e)
        {
            var parts = new System.Collections.Generic.List<string>();
            foreach (string prop in new[] { "Text", "IsChecked", "Value", "SelectedIndex", "Source" })
            {
                PropertyInfo p = e.GetType().GetProperty(prop);
                object v = p != null ? p.GetValue(e) : null;
                if (v is ImageSource && !(v is System.Windows.Media.Imaging.BitmapImage)) continue;
                if (v is System.Windows.Media.Imaging.BitmapImage) v = ((System.Windows.Media.Imaging.BitmapImage)v).UriSource;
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
                    DependencyObject container = items.ItemContainerGenerator.ContainerFromIndex(i);
                    string texts = string.Join(" | ", Walk(container).OfType<TextBlock>().Where(t => !string.IsNullOrEmpty(t.Text) && Shown(t)).Select(t => t.Text));
                    parts.Add("\n    [" + i + "] " + (texts.Length > 0 ? texts : Convert.ToString(items.Items[i])));
                }
            }
            return string.Join(", ", parts).Replace(", \n", "\n");
        }
    }
}
