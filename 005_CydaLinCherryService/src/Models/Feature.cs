/*
 * Holds an icon URL, a title and an ordering number for one feature. Each setter stores the new
 * value and raises a property-change notification only when the value actually differs, so bound
 * views are not refreshed by repeated identical assignments.
 */
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Models
{
    public class Feature : ModelBase<Feature>
    {
        private string iconUrl;
        public string IconUrl
        {
            get { return iconUrl; }
            set
            {
                if (iconUrl != value)
                {
                    iconUrl = value;
                    OnPropertyChanged(m => m.IconUrl);
                }
            }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged(m => m.Title);
                }
            }
        }

        /// <summary>
        /// Order starts at 0, so assigning 0 before any other value raises no notification.
        /// </summary>
        private int order;
        public int Order
        {
            get { return order; }
            set
            {
                if (order != value)
                {
                    order = value;
                    OnPropertyChanged(m => m.Order);
                }
            }
        }
    }
}
