// Stands in for the phone platform type System.Windows.Application (with ApplicationUnhandledExceptionEventArgs).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Resources;

namespace System.Windows
{
    public class Application
    {
        private static Application current;
        private UIElement rootVisual;

        public Application()
        {
            current = this;
            Resources = new ResourceDictionary();
        }

        public static Application Current
        {
            get { return current; }
        }

        public ResourceDictionary Resources { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        /// <summary>The shown tree: setting it puts the tree in the live tree (Loaded).</summary>
        public UIElement RootVisual
        {
            get { return rootVisual; }
            set
            {
                var old = rootVisual as FrameworkElement;
                rootVisual = value;
                if (old != null && old != value) old.SetLoaded(false);
                var fe = value as FrameworkElement;
                if (fe != null) fe.SetLoaded(true);
            }
        }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal static void Forget()
        {
            current = null;
        }

        /// <summary>Exceptions from UI-queue work go to UnhandledException (then on, as nothing handles them).</summary>
        internal static void ReportUnhandled(Exception ex)
        {
            if (current != null && current.UnhandledException != null)
                current.UnhandledException(current, new ApplicationUnhandledExceptionEventArgs { ExceptionObject = ex });
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.LoadComponent(component, resourceLocator);
        }

        /// <summary>A package file ("/Assembly;component/path" or a relative path) from the embedded resources; null when missing.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            Stream s = OpenResource(uriResource.OriginalString);
            return s == null ? null : new StreamResourceInfo(s, null);
        }

        /// <summary>
        /// Searches only manifest resources embedded in the loaded assemblies, matching the name
        /// case-insensitively after dropping any query string. The platform instead reads files
        /// from the application package and from the assemblies' compiled resources.
        /// </summary>
        internal static Stream OpenResource(string uri)
        {
            string path = uri.Replace('\\', '/');
            IEnumerable<Assembly> where = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic);
            int mark = path.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (mark > 0)
            {
                string name = path.Substring(path.StartsWith("/") ? 1 : 0, mark - (path.StartsWith("/") ? 1 : 0));
                path = path.Substring(mark + ";component/".Length);
                Assembly asm = where.FirstOrDefault(a => a.GetName().Name == name);
                if (asm == null)
                {
                    try { asm = Assembly.Load(new AssemblyName(name)); }
                    catch (IOException) { return null; }
                }
                where = new[] { asm };
            }
            else if (current != null)
            {
                where = new[] { current.GetType().Assembly }.Concat(where);
            }
            path = path.TrimStart('/');
            int q = path.IndexOf('?');
            if (q >= 0) path = path.Substring(0, q);
            foreach (Assembly a in where)
            {
                string found = a.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, path, StringComparison.OrdinalIgnoreCase));
                if (found != null) return a.GetManifestResourceStream(found);
            }
            return null;
        }
    }

    /// <summary>
    /// The platform's version of these args also has a Handled flag that a handler can set. This
    /// stub has no such flag, so a handler has no way to mark the exception as handled.
    /// </summary>
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
    }
}
