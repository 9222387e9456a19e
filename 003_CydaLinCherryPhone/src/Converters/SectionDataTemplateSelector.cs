/*
 * Chooses how a section is drawn in a list: a section whose Status is 2 gets HighlightTemplate,
 * and any other status gets NormalTemplate. Both templates must be assigned through the properties
 * before the selector is used.
 */
using System.Windows;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.Converters
{
    /// <summary>
    /// Selects a data template based on the section's status.
    /// </summary>
    public class SectionDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NormalTemplate
        {
            get;
            set;
        }
        public DataTemplate HighlightTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The cast throws if the item is not a Section, and a null item passes the cast but
            // fails on reading Status.
            Section section = (Section)item;

            if (section.Status == 2)
            {
                return HighlightTemplate;
            }
            else
            {
                return NormalTemplate;
            }
        }
    }
}
