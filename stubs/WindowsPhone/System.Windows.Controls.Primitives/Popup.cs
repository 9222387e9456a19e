// Stands in for the phone platform type System.Windows.Controls.Primitives.Popup (holds its child; nothing is drawn).
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Controls.Primitives
{
    [ContentProperty("Child")]
    public sealed class Popup : FrameworkElement
    {
        private UIElement child;

        public UIElement Child
        {
            get { return child; }
            set
            {
                if (child != null) DetachChild(child);
                child = value;
                if (child != null) AttachChild(child);
            }
        }

        public bool IsOpen { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return child is FrameworkElement ? new[] { (FrameworkElement)child } : base.LogicalChildren; }
        }
    }
}
