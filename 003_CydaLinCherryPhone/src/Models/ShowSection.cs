/*
 * Holds one row of the add-channel view as two Section slots, left and right, plus a
 * recommended-thread flag and its status. Each setter stores the new value and then raises a
 * change notification through the ModelBase lambda, so bound views can pick up the change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Phone.Models
{
    /// <summary>
    /// 展示添加频道
    /// </summary>
    public class ShowSection : ModelBase<ShowSection>
    {
        private bool isHotThread;
        /// <summary>
        /// 是否为推荐帖
        /// </summary>
        public bool IsHotThread
        {
            get { return isHotThread; }
            set
            {
                // The field is assigned before OnPropertyChanged, so a listener that reads
                // IsHotThread during the notification sees the new value, not the old one.
                isHotThread = value;
                OnPropertyChanged(m => m.IsHotThread);
            }
        }

        private HotThreadStatus hotStatus;
        /// <summary>
        /// 频道状态
        /// </summary>
        public HotThreadStatus HotStatus
        {
            get { return hotStatus; }
            set
            {
                hotStatus = value;
                OnPropertyChanged(m => m.HotStatus);
            }
        }

        /// <summary>
        /// 左边频道
        /// </summary>
        private Section leftSection;
        /// <summary>
        /// The left and right slots are set independently, and nothing here requires both of them
        /// to be filled.
        /// </summary>
        public Section LeftSection
        {
            get
            {
                return leftSection;
            }
            set
            {
                leftSection = value;
                OnPropertyChanged(m => m.LeftSection);
            }
        }

        /// <summary>
        /// 右边频道
        /// </summary>
        private Section rigthSection;
        public Section RigthSection
        {
            get
            {
                return rigthSection;
            }
            set
            {
                // RigthSection follows the same pattern as LeftSection: it stores the value first,
                // then notifies.
                rigthSection = value;
                OnPropertyChanged(m => m.RigthSection);
            }
        }
    }
}
