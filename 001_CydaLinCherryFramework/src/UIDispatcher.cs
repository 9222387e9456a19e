using System.Windows;
using System.Windows.Threading;

namespace CydaLin.Cherry.Framework
{
    /// <summary>
    /// The UI thread's dispatcher, for code that has no element at hand.
    /// </summary>
    public static class UIDispatcher
    {
        /// <summary>
        /// Nobody initialises it, so it is taken from the deployment each time it is read.
        /// </summary>
        public static Dispatcher Current
        {
            get { return Deployment.Current.Dispatcher; }
        }
    }
}
