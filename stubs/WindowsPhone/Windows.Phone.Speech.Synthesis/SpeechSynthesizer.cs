// Stands in for the phone platform types Windows.Phone.Speech.Synthesis.SpeechSynthesizer and SpeechBookmarkReachedEventArgs: "speaks" each SSML text
// for a short while (recorded in TaskLog as what was heard), then raises its bookmarks in order on the UI thread and completes.
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text.RegularExpressions;
using global::System.Threading.Tasks;
using global::Windows.Foundation;

namespace Windows.Phone.Speech.Synthesis
{
    public sealed class SpeechSynthesizer : global::System.IDisposable
    {
        private static readonly Regex mark = new Regex("<mark\\s+name\\s*=\\s*['\"]([^'\"]*)['\"]");
        private static readonly Regex tag = new Regex("<[^>]*>|\\s+");
        /// <summary>How long one text takes to speak: short, so a page's texts follow each other within one host step.</summary>
        private const int SpeakingMilliseconds = 60;
        private readonly List<TaskCompletionSource<bool>> pending = new List<TaskCompletionSource<bool>>();
        private VoiceInformation voice = InstalledVoices.Default;
        private bool disposed;

        public event TypedEventHandler<SpeechSynthesizer, SpeechBookmarkReachedEventArgs> BookmarkReached;

        public void SetVoice(VoiceInformation voiceInformation)
        {
            voice = voiceInformation;
        }

        /// <summary>Queued on the UI dispatcher, one text after another.</summary>
        public IAsyncAction SpeakSsmlAsync(string content, object userState)
        {
            if (disposed) throw new global::System.ObjectDisposedException(nameof(SpeechSynthesizer));
            string[] bookmarks = mark.Matches(content).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            TaskCompletionSource<bool> speaking = new TaskCompletionSource<bool>();
            lock (pending) pending.Add(speaking);
            string heard = tag.Replace(content, " ").Trim();
            global::System.Windows.Threading.Dispatcher ui = global::System.Windows.Deployment.Current.Dispatcher;
            // No audio is made: after a fixed 60 ms delay the whole text is logged and every
            // bookmark is raised at once, in document order, on the UI thread, whereas the
            // platform raises each bookmark as speech reaches it.
            Task.Delay(SpeakingMilliseconds).ContinueWith(t => ui.BeginInvoke(() =>
            {
                if (speaking.Task.IsCompleted) return;
                global::Microsoft.Phone.Tasks.TaskLog.Record("SpeechSynthesizer " + voice.Language + ": " + heard + (bookmarks.Length > 0 ? " [mark " + string.Join(", ", bookmarks) + "]" : ""));
                foreach (string bookmark in bookmarks)
                {
                    if (speaking.Task.IsCompleted) return;
                    TypedEventHandler<SpeechSynthesizer, SpeechBookmarkReachedEventArgs> handler = BookmarkReached;
                    if (handler != null) handler(this, new SpeechBookmarkReachedEventArgs(bookmark, userState));
                }
                lock (pending) pending.Remove(speaking);
                speaking.TrySetResult(true);
            }));
            return new TaskAsync(speaking.Task);
        }

        public void CancelAll()
        {
            foreach (TaskCompletionSource<bool> speaking in TakePending()) speaking.TrySetCanceled();
        }

        public void Dispose()
        {
            disposed = true;
            foreach (TaskCompletionSource<bool> speaking in TakePending())
                speaking.TrySetException(new global::System.ObjectDisposedException(nameof(SpeechSynthesizer)));
        }

        private TaskCompletionSource<bool>[] TakePending()
        {
            lock (pending)
            {
                TaskCompletionSource<bool>[] all = pending.ToArray();
                pending.Clear();
                return all;
            }
        }
    }

    public sealed class SpeechBookmarkReachedEventArgs
    {
        internal SpeechBookmarkReachedEventArgs(string bookmark, object userState)
        {
            Bookmark = bookmark;
            UserState = userState;
        }

        public string Bookmark { get; private set; }
        public object UserState { get; private set; }
    }
}
