// Stands in for the phone platform types Microsoft.Phone.BackgroundTransfer.BackgroundTransferRequest, BackgroundTransferEventArgs, TransferStatus and TransferPreferences.
using System;

namespace Microsoft.Phone.BackgroundTransfer
{
    public sealed class BackgroundTransferRequest : IDisposable
    {
        internal volatile bool Removed;

        public BackgroundTransferRequest(Uri requestUri)
        {
            RequestUri = requestUri;
            RequestId = Guid.NewGuid().ToString();
            Method = "GET";
        }

        public BackgroundTransferRequest(Uri requestUri, Uri downloadLocation) : this(requestUri)
        {
            DownloadLocation = downloadLocation;
        }

        public Uri RequestUri { get; private set; }
        public Uri DownloadLocation { get; set; }
        public string Method { get; set; }
        public string Tag { get; set; }
        public string RequestId { get; private set; }
        /// <summary>
        /// Stored, but this stub's service never reads it and always downloads at once; on the
        /// platform, None holds the transfer until Wi-Fi and external power are present.
        /// </summary>
        public TransferPreferences TransferPreferences { get; set; }
        public TransferStatus TransferStatus { get; internal set; }
        public long StatusCode { get; internal set; }

        public event EventHandler<BackgroundTransferEventArgs> TransferStatusChanged;
        public event EventHandler<BackgroundTransferEventArgs> TransferProgressChanged;

        internal void RaiseStatusChanged()
        {
            EventHandler<BackgroundTransferEventArgs> handler = TransferStatusChanged;
            if (handler != null) handler(this, new BackgroundTransferEventArgs(this));
        }

        internal void RaiseProgressChanged()
        {
            EventHandler<BackgroundTransferEventArgs> handler = TransferProgressChanged;
            if (handler != null) handler(this, new BackgroundTransferEventArgs(this));
        }

        /// <summary>
        /// Does nothing in this stub, unlike the platform class, which releases the request's
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class BackgroundTransferEventArgs : EventArgs
    {
        public BackgroundTransferEventArgs(BackgroundTransferRequest request)
        {
            Request = request;
        }

        public BackgroundTransferRequest Request { get; private set; }
    }

    public enum TransferStatus
    {
        None,
        Transferring,
        WaitingForWiFi,
        WaitingForExternalPower,
        WaitingForExternalPowerDueToBatterySaverMode,
        WaitingForNonVoiceBlockingNetwork,
        Transferred
    }

    public enum TransferPreferences
    {
        None,
        AllowCellular,
        AllowBattery,
        AllowCellularAndBattery
    }
}
