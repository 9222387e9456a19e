/*
 * Reads one Status aloud through a SpeechSynthesizer, one segment at a time. Play validates the
 * status, creates a synthesizer with a Chinese voice and copies the status. It then queues a
 * header (title and time) followed by each text block parsed from the HTML content. Each segment
 * is spoken as SSML that ends in a text-complete bookmark, and the bookmark handler dequeues and
 * speaks the next segment. An empty queue speaks a closing tip ending in an all-complete bookmark;
 * that bookmark stops the player on the UI dispatcher and raises allStatusPlayComplated.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Phone.Speech.Synthesis;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;

namespace CydaLin.Cherry.Phone.TTS
{
    public class TTSPlayer
    {
        /// <summary>
        /// Bookmark names appended to each SSML utterance; synth_BookmarkReached uses them to tell
        /// a finished segment from the end of the whole run.
        /// </summary>
        private const string MARK_TEXT_PLAY_COMPLATE = "TextPlayComplate";
        private const string MARK_ALL_PLAY_COMPLATE = "AllPlayComplate";

        /// <summary>
        /// Created anew by each InitialzieSynth call and set to null by Stop; PlayNextText and Do
        /// do nothing while it is null.
        /// </summary>
        SpeechSynthesizer synth;

        /// <summary>
        /// 当前的播放语言，确定是中文
        /// </summary>
        private string playLanguage;

        /// <summary>
        /// 当前播放状态
        /// </summary>
        public Status currentPlayStatus;

        /// <summary>
        /// 播放列表
        /// 前一个为Title，加<break/>标签
        /// 中间为分段的Text，防止语言转语音过程中出现通知用户语音合成失败的情况
        /// </summary>
        Queue<string> currentPlayTextList = new Queue<string>();

        public TTSPlayer()
        {
        }

        ~TTSPlayer()
        {
        }

        #region property and event
        private TTSPlayState playState;
        /// <summary>
        /// Assigning the property raises ttsPlayStateChanged; PlayTip writes the backing field
        /// directly, so the PlayingTips state is never announced.
        /// </summary>
        public TTSPlayState PlayState
        {
            get
            {
                return playState;
            }
            private set
            {
                playState = value;
                OnTTSPlayStateChanged();
            }
        }

        public event EventHandler<TTSPlayState> ttsPlayStateChanged;
        public void OnTTSPlayStateChanged()
        {
            if (ttsPlayStateChanged != null)
            {
                ttsPlayStateChanged(this, playState);
            }
        }


        public event EventHandler<PlayComplateEventArgs> allStatusPlayComplated;
        /// <summary>
        /// Raised synchronously for failures inside Play, and through the UI dispatcher after the
        /// all-complete bookmark.
        /// </summary>
        public void OnAllStatusPlayComplated(PlayComplateState state)
        {
            if (allStatusPlayComplated != null)
            {
                allStatusPlayComplated(this, new PlayComplateEventArgs() { State = state });
            }
        }
        #endregion

        #region Play One Status

        /// <summary>
        /// Speaks the closing tip; its state string "Complate" comes back as the bookmark's
        /// UserState and is parsed there.
        /// </summary>
        private void ComplateCurrentStatusPlay()
        {
            PlayTip(PlayTipsType.ComplateStatus, PlayComplateState.Complate.ToString());
        }

        /// <summary>
        /// 播放一个Status
        /// </summary>
        /// <param name="playStatus"></param>
        public void Play(Status playStatus)
        {
            // Failures found before any speech starts end at once with the Stop state and a
            // completion event. A status that is not an article, or has no content, is instead
            // spoken as a tip and ends through the bookmark handler.
            PlayState = TTSPlayState.Initializing;

            if (playStatus == null)
            {
                PlayState = TTSPlayState.Stop;
                OnAllStatusPlayComplated(PlayComplateState.ParamError);
                return;
            }

            bool isInitialized = InitialzieSynth();
            if (!isInitialized)
            {
                PlayState = TTSPlayState.Stop;
                OnAllStatusPlayComplated(PlayComplateState.NoSpeechPackage);
                return;
            }

            if (!StatusHelper.IsArticleType(playStatus))
            {
                PlayTip(PlayTipsType.FailedNotArticle, PlayComplateState.NotArticle.ToString());
                return;
            }

            // LinkContent must be non-null here, or this access throws; its Content is checked
            // only for null or empty.
            if (string.IsNullOrEmpty(playStatus.LinkContent.Content))
            {
                PlayTip(PlayTipsType.FailedStatusContentEmpty, PlayComplateState.ContentEmpty.ToString());
                return;
            }

            PlayState = TTSPlayState.Initializing;
            //防止后续更改currentPlayStatus，产生影响垫底在这里Copy对象
            currentPlayStatus = new Status()
            {
                ID = playStatus.ID,
                ShowTime = playStatus.ShowTime,
                ShowSource = playStatus.ShowSource,
                LinkContent = new LinkContent()
                {
                    Content = playStatus.LinkContent.Content,
                    Title = playStatus.LinkContent.Title
                }
            };
            PlayStatus(currentPlayStatus);
        }

        /// <summary>
        /// Returns false when no Chinese voice is installed. synth stays assigned in that case, so
        /// a later Stop still cancels and disposes it.
        /// </summary>
        private bool InitialzieSynth()
        {
            synth = new SpeechSynthesizer();
            VoiceInformation voice = InitializeSpeech.GetVoiceInformation();
            if (voice == null)
                return false;

            playLanguage = voice.Language;
            synth.SetVoice(voice);
            synth.BookmarkReached += synth_BookmarkReached;
            return true;
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            // Only acts while Running, so it has no effect during a tip. CancelAll drops the
            // segment in progress, which was already dequeued, so Resume continues with the
            // following segment.
            if (PlayState == TTSPlayState.Running)
            {
                if (synth != null)
                {
                    synth.CancelAll();
                }

                PlayState = TTSPlayState.Pause;
            }
        }

        /// <summary>
        /// 继续播放
        /// </summary>
        public void Resume()
        {
            if (PlayState == TTSPlayState.Pause)
            {
                PlayState = TTSPlayState.Running;
                StartPlayStatus();
            }
        }

        /// <summary>
        /// 停止播放并清理资源
        /// </summary>
        public void Stop()
        {
            // Errors from cancelling or disposing are swallowed, and synth is cleared in every
            // case, so any later PlayNextText or Do call returns without speaking.
            if (synth != null)
            {
                try
                {
                    synth.CancelAll();
                    synth.Dispose();
                }
                catch (Exception) { }
                finally
                {
                    synth = null;
                }
            }

            currentPlayStatus = null;
            currentPlayTextList = new Queue<string>();
            PlayState = TTSPlayState.Stop;
        }

        #region private method
        /// <summary>
        /// Builds the first segment: the escaped title, a 500 ms pause, the spoken word 时间, a 300
        /// ms pause, then the escaped ShowTime. Each part is skipped when null, so the result can
        /// be empty. The break tags are added unescaped because they are SSML markup.
        /// </summary>
        private string GetPlayHeader(Status status)
        {
            string contents = string.Empty;

            string title = CommonUtils.GetStatusTitle(status);
            if (title != null)
            {
                contents += EscapeSsmlText(title);
            }

            string sourceTime = status.ShowTime;
            if (sourceTime != null)
            {
                contents += "<break time='500ms' />时间<break time='300ms' />" + EscapeSsmlText(sourceTime);
            }

            return contents;
        }

        /// <summary>
        /// Escapes the five XML special characters so the text can sit inside the SSML paragraph.
        /// &amp; is replaced first so later entities are not escaped twice; for example,
        /// 'A&amp;B&lt;C' becomes 'A&amp;amp;B&amp;lt;C'.
        /// </summary>
        private static string EscapeSsmlText(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>
        /// Starts a fresh queue with the header, which is enqueued even when empty, then appends
        /// the body blocks and begins speaking.
        /// </summary>
        private void PlayStatus(Status status)
        {
            string header = GetPlayHeader(status);

            currentPlayTextList = new Queue<string>();
            currentPlayTextList.Enqueue(header);

            InitializePlayTextList(status.LinkContent.Content);

            StartPlayStatus();
        }

        /// <summary>
        /// 初始化播放列表
        /// </summary>
        /// <param name="content"></param>
        private void InitializePlayTextList(string content)
        {
            // For each TextLable block, the texts of its TextItems are joined into one segment.
            // Blocks that produce empty text are skipped, so each non-empty block becomes one
            // escaped utterance.
            var parents = HtmlAnalysisHelper.Analysis(content);
            if (parents != null)
            {
                string value;
                foreach (var parent in parents)
                {
                    //只读取文本内容
                    if (parent.Type == HtmlItemType.TextLable && parent.TextItems != null)
                    {
                        value = string.Empty;
                        foreach (var child in parent.TextItems)
                        {
                            value += child.Text;
                        }
                        if (!string.IsNullOrEmpty(value))
                        {
                            currentPlayTextList.Enqueue(EscapeSsmlText(value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the first start and by Resume; marks Running before the next segment is
        /// requested.
        /// </summary>
        private void StartPlayStatus()
        {
            PlayState = TTSPlayState.Running;
            PlayNextText();
        }

        private void PlayNextText()
        {
            if (synth == null)
                return;

            // Works on a local reference, so a Stop that replaces the queue does not affect this
            // dequeue; the lock serializes dequeues on that queue instance.
            var list = currentPlayTextList;
            string nextText = null;
            if (list != null)
            {
                lock (list)
                {
                    if (list.Count > 0)
                        nextText = list.Dequeue();
                }
            }
            // An exhausted queue leads to the closing tip rather than silence; that tip's
            // all-complete bookmark finishes the run.
            if (nextText == null)
            {
                ComplateCurrentStatusPlay();
                return;
            }

            // Because the text-complete mark ends this segment, reaching it calls PlayNextText
            // again from the bookmark handler.
            string playText = string.Format(InitializeSpeech.SpeakSsmlFormat, playLanguage, nextText, MARK_TEXT_PLAY_COMPLATE);
            // The returned Task is not awaited, so this returns at once; the bookmarks drive
            // further progress.
            Do(playText, "");
        }

        #region TTS Listener

        private void synth_BookmarkReached(SpeechSynthesizer sender, SpeechBookmarkReachedEventArgs args)
        {
            string curMark = args.Bookmark;
            if (curMark == MARK_TEXT_PLAY_COMPLATE)
            {
                //播放下一段文本
                PlayNextText();
                return;
            }

            //播放完毕
            if (curMark == MARK_ALL_PLAY_COMPLATE)
            {
                var state = PlayComplateState.Complate;
                // UserState carries the string PlayTip passed in; for example, "NotArticle" parses
                // back to PlayComplateState.NotArticle. A null UserState keeps Complate.
                if (args.UserState != null)
                {
                    state = (PlayComplateState)Enum.Parse(typeof(PlayComplateState), args.UserState.ToString());
                }

                // Runs on the UI dispatcher. Stop runs before the event, so listeners see synth
                // cleared and PlayState already Stop.
                UIDispatcher.Current.BeginInvoke(() =>
                {
                    Stop();
                    OnAllStatusPlayComplated(state);
                });
            }
        }

        #endregion

        private async Task Do(string playText, string state)
        {
            // Cancellation and disposal, raised after Pause or Stop, are ignored. Any other speech
            // failure ends the run by speaking the closing tip.
            try
            {
                // The local copy guards against Stop nulling synth between the check and the call.
                var currentSynth = synth;
                if (currentSynth == null)
                    return;
                await currentSynth.SpeakSsmlAsync(playText, state);
            }
            catch (OperationCanceledException) { }
            catch (ObjectDisposedException) { }
            catch
            {
                ComplateCurrentStatusPlay();
            }
        }

        private void PlayTip(PlayTipsType type, string state = "")
        {
            // Writes the field, not the property, so no change event fires, and Pause (which
            // requires Running) stays inactive while the tip plays.
            playState = TTSPlayState.PlayingTips;

            string content = string.Empty;
            string mark = string.Empty;
            // Each tip ends with the all-complete mark, and state is passed as UserState so the
            // bookmark handler can parse it into the final PlayComplateState.
            switch (type)
            {
                case PlayTipsType.ComplateStatus:
                    content = "当前文章播放完毕";
                    mark = MARK_ALL_PLAY_COMPLATE;
                    break;
                case PlayTipsType.FailedStatusContentEmpty:
                    content = "此文章无正文内容";
                    mark = MARK_ALL_PLAY_COMPLATE;
                    break;
                case PlayTipsType.FailedNotArticle:
                    content = "此文章不支持语音播放";
                    mark = MARK_ALL_PLAY_COMPLATE;
                    break;
            }

            var playText = string.Format(InitializeSpeech.SpeakSsmlFormat, playLanguage, content, mark);
            Do(playText, state);
        }
        #endregion

        #endregion
    }
}
