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
                        {
                            try { f.SetValue(null, null); }
                            catch (TargetInvocationException) { break; } // a type that cannot start (no App.config) stays unused
                        }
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

        /// <summary>Taps an element (NAME as in Find), or with NAME@X,Y the deepest element at that point of it.</summary>
        public void Tap(string name)
        {
            string[] at = name.Split('@');
            object target = Find(at[0]);
            if (at.Length > 1)
            {
                string[] xy = at[1].Split(',');
                var p = new Point(double.Parse(xy[0]), double.Parse(xy[1]));
                UIElement hit = HitTest((UIElement)target, ref p);
                Run(() => hit.RaiseTap(p));
                return;
            }
            MethodInfo click = target.GetType().GetMethod("PerformClick", Type.EmptyTypes);
            Run(() =>
            {
                if (click != null) click.Invoke(target, null);
                else if (target is ContentControl && ((ContentControl)target).Content is UIElement)
                    ((UIElement)((ContentControl)target).Content).RaiseTap(); // a control is touched on what it shows
                else ((UIElement)target).RaiseTap();
            });
        }

        public void DoubleTap(string name)
        {
            var target = (UIElement)Find(name);
            Run(() => target.RaiseDoubleTap());
        }

        /// <summary>No layout: the deepest shown element under the point by Canvas positions and sizes; the point made relative to it.</summary>
        private static UIElement HitTest(UIElement el, ref Point p)
        {
            for (int i = VisualTreeHelper.GetChildrenCount(el) - 1; i >= 0; i--)
            {
                var c = VisualTreeHelper.GetChild(el, i) as FrameworkElement;
                if (c == null || c.Visibility != Visibility.Visible || !c.IsHitTestVisible) continue;
                var q = el is Canvas ? new Point(p.X - (double)c.GetValue(Canvas.LeftProperty), p.Y - (double)c.GetValue(Canvas.TopProperty)) : p;
                if (q.X < 0 || q.Y < 0 || q.X >= c.ActualWidth || q.Y >= c.ActualHeight) continue;
                p = q;
                return HitTest(c, ref p);
            }
            return el;
        }

        public void Text(string name, string value)
        {
            object target = Find(name);
            Run(() =>
            {
                ((Control)target).Focus();
                target.GetType().GetProperty(target is PasswordBox ? "Password" : "Text").SetValue(target, value);
            });
        }

        /// <summary>A finger drags a slider to the value (kept within its range).</summary>
        public void Slide(string name, double value)
        {
            var slider = (System.Windows.Controls.Primitives.RangeBase)Find(name);
            Run(() => slider.Value = Math.Max(slider.Minimum, Math.Min(slider.Maximum, value)));
        }

        public void Key(string name, Key key)
        {
            var target = (UIElement)Find(name);
            Run(() => target.RaiseKey(key));
        }

        /// <summary>A finger drags item FROM of a reorderable list to place TO.</summary>
        public void Drag(string name, int from, int to)
        {
            var list = Find<ReorderListBox>(name);
            Run(() => list.MoveItem(from, to));
        }

        /// <summary>An element's x:Name; a list built in code without one (and a long list's entry) goes by its type name.</summary>
        private static string Label(FrameworkElement e)
        {
            return !string.IsNullOrEmpty(e.Name) ? e.Name : e is ItemsControl || e is PageIndicator || e is LongListSelector
                || e.Parent is LongListSelector ? e.GetType().Name : null;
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
            Run(() =>
            {
                if (pager != null) pager.Scroll(left ? Snapping.Next : Snapping.Prev);
                else ((UIElement)target).RaiseSwipe(left ? -300 : 300);
            });
        }

        /// <summary>A finger scrolls the list to its end (or top) and pulls on past it, as to load more (or refresh).</summary>
        public void Scroll(string name, bool end)
        {
            ScrollViewer sv = Walk((DependencyObject)Find(name)).OfType<ScrollViewer>().First();
            Run(() =>
            {
                sv.ScrollToVerticalOffset(end ? sv.ScrollableHeight : 0);
                sv.RaiseDrag(end ? -100 : 100);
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
            Run(() =>
            {
                App.RootFrame.SwitchApp(true);
                PhoneApplicationService.Current.RaiseDeactivated();
            });
        }

        /// <summary>The app comes back: the same process goes on, or (tombstoned) a new one starts with what the phone
        /// kept: the service's State, the page shown and the back stack.</summary>
        public void Activate(bool tombstoned = false)
        {
            if (!tombstoned)
            {
                Run(() =>
                {
                    PhoneApplicationService.Current.RaiseActivated();
                    App.RootFrame.SwitchApp(false);
                });
                return;
            }
            var state = PhoneApplicationService.Current.State.ToList();
            Uri shown = App.RootFrame.CurrentSource;
            List<Uri> back = App.RootFrame.BackStack.Select(j => j.Source).Reverse().ToList();
            Deployment.Reset();
            ForgetProcessState();
            Run(() =>
            {
                App = new App();
                foreach (KeyValuePair<string, object> kv in state) PhoneApplicationService.Current.State[kv.Key] = kv.Value;
                PhoneApplicationService.Current.RaiseActivated(false);
                App.RootFrame.RestoreBackStack(back);
                App.RootFrame.Navigate(shown);
            });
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

        /// <summary>An element of the page by x:Name (NAME, or NAME#N for the Nth shown; NAME[I]: item I of that list), or a context-menu item, app-bar button or menu item by its text.</summary>
        public object Find(string name)
        {
            int open = name.LastIndexOf('[');
            if (open > 0 && name.EndsWith("]"))
                return ((ItemsControl)Find(name.Substring(0, open))).ItemContainerGenerator.ContainerFromIndex(int.Parse(name.Substring(open + 1, name.Length - open - 2)));
            string[] parts = name.Split('#');
            int nth = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            FrameworkElement found = Walk(Page).Where(e => Label(e) == parts[0] && Shown(e)).Skip(nth).FirstOrDefault();
            if (found != null) return found;
            MenuItem menuItem = Walk(Page).Where(Shown).SelectMany(MenuItems).Where(i => Convert.ToString(i.Header) == parts[0]).Skip(nth).FirstOrDefault();
            if (menuItem != null) return menuItem; // held, the element's context menu opens on it
            if (Page.ApplicationBar != null)
                foreach (ApplicationBarMenuItem item in AppBarItems())
                    if (item.Text == parts[0]) return item;
            throw new ArgumentException("no element " + name + " on " + Page.GetType().Name);
        }

        private static IEnumerable<MenuItem> MenuItems(FrameworkElement e)
        {
            ContextMenu menu = ContextMenuService.GetContextMenu(e);
            return menu != null ? menu.Items.OfType<MenuItem>() : Enumerable.Empty<MenuItem>();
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
            {
                if (p is UIElement && ((UIElement)p).Visibility != Visibility.Visible) return false;
                if (p is ScrollContentItem && Ancestors(p).OfType<ScrollContent>().First().Items.IndexOf(p) != 1)
                    return false; // a pager shows its centre item only
            }
            return true;
        }

        private static IEnumerable<DependencyObject> Ancestors(DependencyObject e)
        {
            for (DependencyObject p = VisualTreeHelper.GetParent(e); p != null; p = VisualTreeHelper.GetParent(p))
                yield return p;
        }

        /// <summary>What an unnamed element shows: its text, or its picture's file name.</summary>
        private static string Shows(FrameworkElement e)
        {
            var image = e as Image;
            var bitmap = image != null ? image.Source as BitmapImage : null;
            if (bitmap != null && bitmap.UriSource != null) return System.IO.Path.GetFileName(bitmap.UriSource.OriginalString);
            return e is TextBlock ? ((TextBlock)e).Text : null;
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
            foreach (FrameworkElement e in Walk(page).Where(e => Label(e) != null && Shown(e)))
            {
                string state = State(e);
                s.AppendLine("  " + Label(e) + " (" + e.GetType().Name + ")" + (state.Length > 0 ? ": " + state : ""));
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
                if (v is BitmapImage) v = ((BitmapImage)v).UriSource ?? (object)("picture " + ((BitmapImage)v).PixelWidth + "x" + ((BitmapImage)v).PixelHeight);
                if (v is ImageSource) continue;
                if (v != null && !(v is string && ((string)v).Length == 0)) parts.Add(prop + "=" + v);
            }
            var cc = e as ContentControl;
            if (cc != null && cc.Content is string) parts.Add("Content=" + cc.Content);
            if (cc != null && cc.Content is UIElement && !Walk((UIElement)cc.Content).Any(c => Label(c) != null))
                parts.Add(string.Join(" | ", Walk((UIElement)cc.Content).Where(Shown).Select(Shows).Where(t => !string.IsNullOrEmpty(t))));
            var panel = e as Panel; // a panel filled in code, with nothing named inside
            if (panel != null && panel.Children.Count > 0 && !Walk(panel).Skip(1).Any(c => Label(c) != null))
                parts.Add(string.Join(" | ", Walk(panel).Where(Shown).Select(Shows).Where(t => !string.IsNullOrEmpty(t))));
            if (MenuItems(e).Any()) parts.Add("menu: " + string.Join(" / ", MenuItems(e).Select(i => i.Header)));
            var indicator = e as PageIndicator;
            if (indicator != null) parts.Add("page " + (indicator.CurrentPageIndex + 1) + "/" + indicator.PageCount);
            var items = e as ItemsControl;
            if (items != null)
            {
                parts.Add(items.Items.Count + " items");
                for (int i = 0; i < items.Items.Count; i++)
                {
                    if (!Shown(items.ItemContainerGenerator.ContainerFromIndex(i))) continue;
                    string texts = string.Join(" | ", Texts(items.ItemContainerGenerator.ContainerFromIndex(i)));
                    parts.Add("\n    [" + i + "] " + (texts.Length > 0 ? texts : Convert.ToString(items.Items[i])));
                }
            }
            return string.Join(", ", parts).Replace(", \n", "\n");
        }
    }
}
