// Stands in for the phone platform type System.Windows.Controls.Page.
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    /// <summary>
    /// The platform Page also has OnNavigatingFrom, which this stub lacks.
    /// </summary>
    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }
        internal void NavigatedFrom(NavigationEventArgs e) { OnNavigatedFrom(e); }
    }
}
