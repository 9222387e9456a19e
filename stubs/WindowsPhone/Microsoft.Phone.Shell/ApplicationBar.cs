// Stands in for the phone platform types Microsoft.Phone.Shell.IApplicationBar, ApplicationBar, ApplicationBarMode,
// ApplicationBarIconButton and ApplicationBarMenuItem: the host presses buttons and menu items by their text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;

namespace Microsoft.Phone.Shell
{
    public enum ApplicationBarMode { Default, Minimized }

    public interface IApplicationBar
    {
        IList Buttons { get; }
        IList MenuItems { get; }
        Color BackgroundColor { get; set; }
        Color ForegroundColor { get; set; }
        double Opacity { get; set; }
        bool IsVisible { get; set; }
        ApplicationBarMode Mode { get; set; }
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar : IApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
        public Color BackgroundColor { get; set; }
        public Color ForegroundColor { get; set; }
        public double Opacity { get; set; } = 1;
        public bool IsVisible { get; set; } = true;
        public ApplicationBarMode Mode { get; set; }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Click;

        /// <summary>Host-facing: a finger presses it (nothing happens while disabled).</summary>
        public void PerformClick()
        {
            if (IsEnabled && Click != null) Click(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// In this stub an icon button is a subclass of the menu item, whereas on the phone the two are
    /// separate classes that share the IApplicationBarMenuItem interface.
    /// </summary>
    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        /// <summary>
        /// This stub ignores iconUri and keeps no IconUri, unlike the phone, where the constructor
        /// sets the button's IconUri.
        /// </summary>
        public ApplicationBarIconButton(Uri iconUri) { }
    }
}
