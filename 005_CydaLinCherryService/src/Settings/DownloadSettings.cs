/*
 * Holds download preferences as a data contract keyed by the lowercase names in each DataMember.
 * Count, IsWifiOnly and IsEnableTile call OnPropertyChanged only when the value differs.
 * IsDownloadImage, IsLockScreenDownLoad and IsEnableFullText call it on every assignment, even one
 * that repeats the current value. The constructor assigns those last three through their setters,
 * so a new instance starts with image and lock-screen download on and full text off, and three
 * change calls have already been made.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Settings
{
    [DataContract]
    public class DownloadSettings : ModelBase<DownloadSettings>
    {
        /// <summary>
        /// Count starts at 0 and has no range check, so a negative number is stored as given.
        /// </summary>
        private int count;
        private bool isWifiOnly;
        private bool isEnableTile;
        private bool isDownloadImage;
        private bool isLockScreenDownLoad;
        private bool isEnableFullText;

        [DataMember(Name = "count")]
        public int Count
        {
            get { return this.count; }
            set
            {
                if (this.count != value)
                {
                    this.count = value;
                    this.OnPropertyChanged(m => m.Count);
                }
            }
        }

        [DataMember(Name = "is_wifi_only")]
        public bool IsWifiOnly
        {
            get { return this.isWifiOnly; }
            set
            {
                if (this.isWifiOnly != value)
                {
                    this.isWifiOnly = value;
                    this.OnPropertyChanged(m => m.IsWifiOnly);
                }
            }
        }

        [DataMember(Name = "is_enable_tile")]
        public bool IsEnableTile
        {
            get { return this.isEnableTile; }
            set
            {
                if (this.isEnableTile != value)
                {
                    this.isEnableTile = value;
                    this.OnPropertyChanged(m => m.IsEnableTile);
                }
            }
        }

        [DataMember(Name = "is_download_image")]
        public bool IsDownloadImage
        {
            get { return this.isDownloadImage; }
            set
            {
                this.isDownloadImage = value;
                this.OnPropertyChanged(m => m.IsDownloadImage);
            }
        }

        [DataMember(Name = "is_lock_screen_download")]
        public bool IsLockScreenDownLoad
        {
            get { return this.isLockScreenDownLoad; }
            set
            {
                this.isLockScreenDownLoad = value;
                this.OnPropertyChanged(m => m.IsLockScreenDownLoad);
            }
        }

        [DataMember(Name = "is_enable_fullText")]
        public bool IsEnableFullText
        {
            get { return this.isEnableFullText; }
            set
            {
                this.isEnableFullText = value;
                this.OnPropertyChanged(m => m.IsEnableFullText);
            }
        }

        public DownloadSettings()
        {
            this.IsDownloadImage = true;
            IsLockScreenDownLoad = true;
            // The field is already false here, but the setter has no equality check, so this line
            // still makes a change call.
            this.IsEnableFullText = false;
        }
    }
}
