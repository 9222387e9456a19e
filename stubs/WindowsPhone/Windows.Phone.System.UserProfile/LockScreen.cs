// Stands in for the phone platform types Windows.Phone.System.UserProfile.LockScreen, LockScreenManager and LockScreenRequestResult: state kept in memory; a new picture is recorded in TaskLog.
using global::System.Threading.Tasks;
using global::Windows.Foundation;

namespace Windows.Phone.System.UserProfile
{
    public static class LockScreen
    {
        /// <summary>The phone answers its own wallpaper until the app sets one.</summary>
        private static global::System.Uri imageUri = new global::System.Uri("ms-appx:///DefaultLockScreen.jpg");

        public static global::System.Uri GetImageUri()
        {
            return imageUri;
        }

        public static void SetImageUri(global::System.Uri uri)
        {
            if (!LockScreenManager.IsProvidedByCurrentApplication)
                throw new global::System.InvalidOperationException("The app is not the lock screen background provider.");
            imageUri = uri;
            global::Microsoft.Phone.Tasks.TaskLog.Record("LockScreen: Uri=" + uri);
        }
    }

    public static class LockScreenManager
    {
        /// <summary>Settable here so that the host can start the phone in either state.</summary>
        public static bool IsProvidedByCurrentApplication { get; set; }

        /// <summary>The user always grants.</summary>
        public static IAsyncOperation<LockScreenRequestResult> RequestAccessAsync()
        {
            IsProvidedByCurrentApplication = true;
            return new TaskAsync<LockScreenRequestResult>(Task.FromResult(LockScreenRequestResult.Granted));
        }
    }

    public enum LockScreenRequestResult
    {
        Denied,
        Granted
    }
}
