// Stands in for the phone platform type System.Windows.Deployment: owner of the one UI dispatcher.
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    public sealed class Deployment : DependencyObject
    {
        private static readonly Deployment current = new Deployment();
        internal static Dispatcher UI = new Dispatcher(Thread.CurrentThread);

        public static Deployment Current
        {
            get { return current; }
        }

        /// <summary>Host-facing: the calling thread becomes the UI thread with a fresh queue and
        /// synchronization context; the application, its service and the cached settings are forgotten.</summary>
        public static void Reset()
        {
            UI = new Dispatcher(Thread.CurrentThread);
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(UI));
            Application.Forget();
            PhoneApplicationService.Forget();
            IsolatedStorageSettings.Forget();
            System.Windows.Controls.Control.ForgetFocus();
        }
    }
}
