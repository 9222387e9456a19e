// Stands in for the phone platform type System.Windows.Controls.Border.
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    [ContentProperty("Child")]
    public sealed class Border : FrameworkElement
    {
        private UIElement child;

        /// <summary>
        /// Background, BorderBrush and BorderThickness are plain properties here, not dependency
        /// properties as on the platform.
        /// </summary>
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }

        public UIElement Child
        {
            get { return child; }
            set
            {
                if (child != null) DetachChild(child);
                child = value;
                if (value != null) AttachChild(value);
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return child is FrameworkElement ? new[] { (FrameworkElement)child } : base.LogicalChildren; }
        }
    }
}
