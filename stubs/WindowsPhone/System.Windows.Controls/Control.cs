// Stands in for the phone platform type System.Windows.Controls.Control (no template is applied; see TemplateRoot).
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public abstract class Control : FrameworkElement
    {
        /// <summary>
        /// Foreground is not inherited from parent elements in this stub as it is on the platform,
        /// so an unset control gives null.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(Control), null);
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(Control), null);
        /// <summary>
        /// This stub reads IsEnabled only from the control itself, whereas on the platform a
        /// disabled ancestor control also makes it false.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// BorderBrush through FontWeight are plain properties in this stub rather than the
        /// platform's dependency properties, so styles and bindings cannot set them.
        /// </summary>
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 20;
        public FontWeight FontWeight { get; set; }

        /// <summary>The element a control's template would put first in its visual tree (VisualTreeHelper.GetChild(control, 0)).</summary>
        internal FrameworkElement TemplateRoot;

        internal override IEnumerable<FrameworkElement> VisualChildren
        {
            get { return TemplateRoot != null ? new[] { TemplateRoot } : LogicalChildren; }
        }

        /// <summary>Gives the control a template root carrying the named visual state groups.</summary>
        internal void SetTemplateRoot(params string[] groups)
        {
            TemplateRoot = new Border { TemplatedParent = this };
            IList<VisualStateGroup> list = VisualStateManager.GetGroups(TemplateRoot);
            foreach (string g in groups)
                list.Add(new VisualStateGroup { Name = g });
        }

        /// <summary>The one focused control: it gets GotFocus, the one before it LostFocus.</summary>
        public bool Focus()
        {
            if (!IsEnabled) return false;
            Control old = focused;
            if (old == this) return true;
            focused = this;
            if (old != null) old.RaiseFocus(false);
            RaiseFocus(true);
            return true;
        }

        private static Control focused;

        internal static void ForgetFocus()
        {
            focused = null;
        }
    }
}
