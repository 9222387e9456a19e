/*
 * Serializable settings model whose two properties raise change notifications through
 * OnPropertyChanged from ModelBase and are stored under the keys default_email_address and
 * is_show_ttsplay_tips.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Settings
{
    [DataContract]
    public class RestSettings : ModelBase<RestSettings>
    {
        /// <summary>
        /// 默认邮箱地址
        /// </summary>
        private string defaultEmailAddress;
        [DataMember(Name = "default_email_address")]
        public string DefaultEmailAddress
        {
            set
            {
                // Notifies only when the address actually changes, so assigning the current value
                // raises nothing.
                if (defaultEmailAddress != value)
                {
                    this.defaultEmailAddress = value;
                    OnPropertyChanged(m => m.DefaultEmailAddress);
                }
            }
            get
            {
                return this.defaultEmailAddress;
            }
        }

        /// <summary>
        /// 是否显示语音播放提示窗口，默认显示
        /// </summary>
        private bool isShowTTSPlayTips = true;
        [DataMember(Name = "is_show_ttsplay_tips")]
        public bool IsShowTTSPlayTips
        {
            set
            {
                // Unlike DefaultEmailAddress, this setter has no equality check and notifies on
                // every assignment, even of the same value.
                this.isShowTTSPlayTips = value;
                OnPropertyChanged(m => m.IsShowTTSPlayTips);
            }
            get
            {
                return this.isShowTTSPlayTips;
            }
        }
    }
}
