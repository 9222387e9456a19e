// Stands in for the phone platform type System.Windows.Controls.ContentControl: its child is Content, or ContentTemplate built for it.
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ContentControl),
                new PropertyMetadata(null, (d, e) => ((ContentControl)d).ContentChanged(e.OldValue, e.NewValue)));

        private DataTemplate contentTemplate;
        private FrameworkElement shown;

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// ContentTemplate is a plain property here, not a dependency property as on the platform.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get { return contentTemplate; }
            set
            {
                contentTemplate = value;
                shown = Present(this, shown, Content, value);
            }
        }

        protected virtual void OnContentChanged(object oldContent, object newContent)
        {
        }

        private void ContentChanged(object oldContent, object newContent)
        {
            shown = Present(this, shown, newContent, contentTemplate);
            OnContentChanged(oldContent, newContent);
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return shown != null ? new[] { shown } : base.LogicalChildren; }
        }

        /// <summary>Swaps the shown child: the content itself, or the template built with the content as DataContext.</summary>
        internal static FrameworkElement Present(FrameworkElement owner, FrameworkElement shown, object content, DataTemplate template)
        {
            if (shown != null) DetachChild(shown);
            // Content that is neither a FrameworkElement nor given a template shows nothing here,
            // where the platform shows its text.
            shown = content as FrameworkElement;
            if (shown == null && content != null && template != null)
            {
                shown = template.LoadContent() as FrameworkElement;
                if (shown != null) shown.DataContext = content;
            }
            if (shown != null) owner.AttachChild(shown);
            return shown;
        }
    }

    /// <summary>Stands in for System.Windows.Controls.ContentPresenter.</summary>
    public class ContentPresenter : FrameworkElement
    {
        private object content;
        private DataTemplate contentTemplate;
        private FrameworkElement shown;

        public object Content
        {
            get { return content; }
            set { content = value; shown = ContentControl.Present(this, shown, content, contentTemplate); }
        }

        public DataTemplate ContentTemplate
        {
            get { return contentTemplate; }
            set { contentTemplate = value; shown = ContentControl.Present(this, shown, content, contentTemplate); }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return shown != null ? new[] { shown } : base.LogicalChildren; }
        }
    }
}
