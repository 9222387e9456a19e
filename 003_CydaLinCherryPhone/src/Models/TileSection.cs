/*
 * Describes one favourite shown on a live tile. SectionData holds the Section it stands for, and
 * the same recommended-thread flag and status as ShowSection sit beside it. Each setter writes its
 * field and then raises change notification through ModelBase.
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
    /// 动态磁贴上收藏
    /// </summary>
    public class TileSection : ModelBase<TileSection>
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

        private Section sectionData;
        public Section SectionData
        {
            get { return sectionData; }
            set { sectionData = value; OnPropertyChanged(m => m.SectionData); }
        }

        /// <summary>
        /// The parameterless constructor leaves IsHotThread false, HotStatus at the enum's default
        /// value and SectionData null.
        /// </summary>
        public TileSection()
        { }
    }
}
