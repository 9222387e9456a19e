// Stands in for the phone platform types System.Windows.Interop.SilverlightHost and Content (Application.Current.Host.Content).
namespace System.Windows.Interop
{
    public sealed class SilverlightHost
    {
        public Content Content { get; } = new Content();
    }

    public sealed class Content
    {
        /// <summary>100 = WVGA; the host may set 150 or 160.</summary>
        public int ScaleFactor { get; set; } = 100;
    }
}
