/*
 * Holds the font size, family, weight and line height used to show an article, read from
 * App.Settings, and drives text-to-speech reading of App.Session.CurrentStatus. TTSPlay creates a
 * TTSPlayer on first use and turns idle detection off. It then moves between play, pause and
 * resume by the player's state; state changes go out over Messenger as "MsgTTSPlayStateChanged".
 * When playback completes or StopTTSPlayer runs, the handlers are detached, idle detection goes
 * through RestoreIdleDetection and the player is dropped, so the next TTSPlay creates a new one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Phone.TTS;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Framework.Phone;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class ContentViewModel : ViewModelBase<ContentViewModel>
    {
        #region 构造函数

        /// <summary>
        /// Passes no navigation service to the base class; the font values load here once and again
        /// in InitializeCurrentStatus.
        /// </summary>
        public ContentViewModel()
            : base(null)
        {
            this.CurrentFontSize = App.Settings.GetFontSize();
            this.CurrentFontFamily = new FontFamily(App.Settings.GetFontFamily());
            this.CurrentFontWeight = App.Settings.GetFontWeight();
            // Line height is 1.8 times the font size, truncated: a size of 22 gives 39.6, stored
            // as 39.
            this.LineHeight = (int)(CurrentFontSize * 1.8);
        }

        #endregion

        #region 字体大小

        private int currentFontSize;
        public int CurrentFontSize
        {
            get
            {
                return currentFontSize;
            }
            set
            {
                if (currentFontSize != value)
                {
                    currentFontSize = value;
                    OnPropertyChanged(m => m.CurrentFontSize);
                }
            }
        }

        #endregion

        #region 字体类型

        private FontFamily currentFontFamily;
        public FontFamily CurrentFontFamily
        {
            get
            {
                return currentFontFamily;
            }
            set
            {
                if (currentFontFamily != value)
                {
                    currentFontFamily = value;
                    OnPropertyChanged(m => m.CurrentFontFamily);
                }
            }
        }

        #endregion

        #region 字体粗细

        private FontWeight currentFontWeight;
        public FontWeight CurrentFontWeight
        {
            get
            {
                return currentFontWeight;
            }
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged,
                // including the reloads in the constructor and InitializeCurrentStatus.
                currentFontWeight = value;
                OnPropertyChanged(m => m.CurrentFontWeight);
            }
        }

        #endregion

        #region 行间距

        private int lineHeight;
        public int LineHeight
        {
            get
            {
                return lineHeight;
            }
            set
            {
                if (lineHeight != value)
                {
                    lineHeight = value;
                    OnPropertyChanged(m => m.LineHeight);
                }
            }
        }

        #endregion

        #region 初始化数据

        public void InitializeCurrentStatus()
        {
            this.CurrentFontSize = App.Settings.GetFontSize();
            this.CurrentFontFamily = new FontFamily(App.Settings.GetFontFamily());
            this.CurrentFontWeight = App.Settings.GetFontWeight();
            // Here line height is 1.5 times the size, truncated, so a size of 22 gives 33.
            this.LineHeight = (int)(CurrentFontSize * 1.5);
        }

        #endregion

        #region 语音播放文章内容
        private TTSPlayer ttsPlayer;

        public void TTSPlay()
        {
            if (ttsPlayer == null)
            {
                //收听语音时自动锁屏，导致连续收听中断
                AppIdleDetectionHelper.ChangeIdleDetection(false);
                // The player and its two handlers are created only when none exists; later calls
                // reuse it until completion or StopTTSPlayer sets it to null.
                ttsPlayer = new TTSPlayer();
                ttsPlayer.allStatusPlayComplated += ttsPlayer_allStatusPlayComplated;
                ttsPlayer.ttsPlayStateChanged += ttsPlayer_ttsPlayStateChanged;
            }
            switch (ttsPlayer.PlayState)
            {
                case TTSPlayState.Stop:
                    ttsPlayer.Play(App.Session.CurrentStatus);
                    break;
                case TTSPlayState.Running:
                    ttsPlayer.Pause();
                    break;
                case TTSPlayState.Pause:
                    ttsPlayer.Resume();
                    break;
                // While initializing or playing tips the call does nothing, so repeated taps in
                // those states are ignored.
                case TTSPlayState.Initializing:
                case TTSPlayState.PlayingTips:
                    break;
            }
        }

        void ttsPlayer_ttsPlayStateChanged(object sender, TTSPlayState e)
        {
            // Each state change goes out again under the "MsgTTSPlayStateChanged" token, for
            // listeners that hold no reference to this view model.
            Messenger.Default.Send<TTSPlayState>(e, "MsgTTSPlayStateChanged");
        }

        void ttsPlayer_allStatusPlayComplated(object sender, PlayComplateEventArgs e)
        {
            RestoreIdleDetection();
            // Handlers are removed before the field is cleared, so this player no longer calls
            // back into the view model.
            ttsPlayer.ttsPlayStateChanged -= ttsPlayer_ttsPlayStateChanged;
            ttsPlayer.allStatusPlayComplated -= ttsPlayer_allStatusPlayComplated;
            // Only NoSpeechPackage produces a message; every other completion state ends silently.
            switch (e.State)
            {
                case PlayComplateState.NoSpeechPackage:
                    ToastPrompt.Show("请先在系统设置中安装中文语音包");
                    break;
                case PlayComplateState.ParamError:
                    break;
                case PlayComplateState.NotArticle:
                    break;
                case PlayComplateState.ContentEmpty:
                    break;
                case PlayComplateState.Complate:
                    break;
            }
            ttsPlayer = null;
        }
        /// <summary>
        /// The idle timeout comes back unless a lock-screen download is enabled and the download is
        /// running. In that one case, idle detection stays off.
        /// </summary>
        private void RestoreIdleDetection()
        {
            if (App.Downloader.status != Core.DownloadStatus.Runing ||
                !App.Settings.Download.IsLockScreenDownLoad)
            {
                AppIdleDetectionHelper.ChangeIdleDetection(true);
            }
        }
        public void StopTTSPlayer()
        {
            // A stopped playback turns idle detection back on as a finished one does.
            if (ttsPlayer != null)
            {
                RestoreIdleDetection();
                ttsPlayer.Stop();
                // Handlers are detached and the field cleared after Stop, so the next TTSPlay
                // builds a fresh player and turns idle detection off again.
                ttsPlayer.ttsPlayStateChanged -= ttsPlayer_ttsPlayStateChanged;
                ttsPlayer.allStatusPlayComplated -= ttsPlayer_allStatusPlayComplated;
                ttsPlayer = null;
            }
        }
        #endregion
    }
}
