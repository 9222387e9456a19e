/*
 * Holds bindable state for a batch download. DownloadData tracks progress counts, the current
 * title and percent, running and finished flags, a finish message and a list of DownloadItem
 * entries, each with an identity, title and integer state. Setters report changes through the base
 * class's OnPropertyChanged, most of them only when the value actually changes.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.ScheduledAgent.Models;

namespace CydaLin.Cherry.Phone.Core
{
    public class DownloadData : ModelBase<DownloadData>
    {
        private int currentValue;

        /// <summary>
        /// Derived text: with MaxValue 10 and CurrentValue 3, it ends in 3/10.
        /// </summary>
        public string DownloadTip
        {
            get { return "正在下载：" + CurrentValue + "/" + MaxValue; }
        }

        /// <summary>
        /// Setting MaxValue reports nothing, so set it before CurrentValue changes, or the shown
        /// text lags until the next CurrentValue update.
        /// </summary>
        public int MaxValue { get; set; }
        public int CurrentValue
        {
            get { return currentValue; }
            set
            {
                if (currentValue != value)
                {
                    currentValue = value;
                    // Only DownloadTip is reported here, not CurrentValue itself.
                    OnPropertyChanged(m => m.DownloadTip);
                } 
            }
        }

        private string currentTitle;
        public string CurrentTitle
        {
            get { return currentTitle; }
            set
            {
                // CurrentTitle and CurrentPercent report on every set, even when the value is
                // unchanged.
                currentTitle = value;
                OnPropertyChanged(m => m.CurrentTitle);
            }
        }

        public double currentPercent;
        public double CurrentPercent
        {
            get { return currentPercent; }
            set
            {
                currentPercent = value;
                OnPropertyChanged(m => m.CurrentPercent);
            }
        }

        private bool isFinished;
        public bool IsFinished
        {
            get { return isFinished; }
            set
            {
                if (isFinished != value)
                {
                    isFinished = value;
                    OnPropertyChanged(m => m.IsFinished);
                }
            }
        }

        private bool isRuning;
        public bool IsRuning
        {
            get { return isRuning; }
            set
            {
                if (isRuning != value)
                {
                    isRuning = value;
                    OnPropertyChanged(m => m.IsRuning);
                }
            }
        }

        private string finishMessage;
        public string FinishMessage
        {
            get { return finishMessage; }
            set
            {
                if (finishMessage != value)
                {
                    finishMessage = value;
                    OnPropertyChanged(m => m.FinishMessage);
                } 
            }
        }

        /// <summary>
        /// Starts as an empty collection, so Items is non-null until a setter assigns null.
        /// </summary>
        private ObservableCollection<DownloadItem> items = new ObservableCollection<DownloadItem>();

        public ObservableCollection<DownloadItem> Items
        {
            get { return items; }
            set
            {
                if (items != value)
                {
                    items = value;
                    OnPropertyChanged(m => m.Items);
                } 
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DownloadData()
        {
            // These fields are set directly, so construction reports no changes; CurrentValue is
            // already 0, so its setter also stays silent.
            isRuning = false;
            isFinished = false;
            CurrentValue = 0;
        }
    }

    /// <summary>
    /// Entries of this type go into DownloadData.Items; each setter reports its own property only
    /// on change.
    /// </summary>
    public class DownloadItem:ModelBase<DownloadItem>
    {
        private string identity;

        public string Identity
        {
            get { return identity; }
            set
            {
                // Strings compare by value here, so assigning an equal string reports nothing.
                if (identity != value)
                {
                    identity = value;
                    OnPropertyChanged(m => m.Identity);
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

        private int state;

        public int State
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;
                    OnPropertyChanged(m => m.State);
                } 
            }
        }
    }
}
