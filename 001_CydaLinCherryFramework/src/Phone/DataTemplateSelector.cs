using System.Windows;
using System.Windows.Controls;

namespace CydaLin.Cherry.Framework.Phone
{
    /// <summary>
    /// Shows its content with the template that SelectTemplate picks for it.
    /// </summary>
    public abstract class DataTemplateSelector : ContentControl
    {
        public virtual DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return null;
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            ContentTemplate = SelectTemplate(newContent, this);
        }
    }
}
