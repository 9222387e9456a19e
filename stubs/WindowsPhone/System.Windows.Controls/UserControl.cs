// Stands in for the phone platform type System.Windows.Controls.UserControl.
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    [ContentProperty("Content")]
    public class UserControl : Control
    {
        private UIElement content;

        /// <summary>
        /// Content is public here, while the platform UserControl keeps it protected.
        /// </summary>
        public UIElement Content
        {
            get { return content; }
            set
            {
                if (content != null) DetachChild(content);
                content = value;
                if (value != null) AttachChild(value);
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return content is FrameworkElement ? new[] { (FrameworkElement)content } : base.LogicalChildren; }
        }
    }
}
