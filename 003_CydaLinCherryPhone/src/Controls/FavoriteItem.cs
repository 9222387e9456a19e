/*
 * Reuses the status row for favorites. After the base class fills the row, the topic badge is
 * always collapsed, and the pull-to-refresh header shows its own tip string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Phone.Converters;
using CydaLin.Cherry.Phone.Helper;

namespace CydaLin.Cherry.Phone.Controls
{
    public class FavoriteItem : StatusTextItem
    {
        protected override void UpdateData(Service.Models.Status old, Service.Models.Status status)
        {
            base.UpdateData(old, status);
            if (imageTopic != null)
            {
                imageTopic.Visibility = Visibility.Collapsed;
            }
        }

        ~FavoriteItem()
        {
        }

        /// <summary>
        /// BuildRefreshPanel in the base class reads this property while it builds the header, so
        /// the override applies from construction.
        /// </summary>
        public override string LoadNewUpTips
        {
            get
            {
                return "松开同步收藏";
            }
        }
    }
}
