// Stands in for the phone platform type Windows.System.Launcher: LaunchUriAsync records the URI in Microsoft.Phone.Tasks.TaskLog.
using global::System.Threading.Tasks;
using global::Windows.Foundation;

namespace Windows.System
{
    public static class Launcher
    {
        public static IAsyncOperation<bool> LaunchUriAsync(global::System.Uri uri)
        {
            global::Microsoft.Phone.Tasks.TaskLog.Record("Launcher: Uri=" + uri);
            return new TaskAsync<bool>(Task.FromResult(true));
        }
    }
}
