/*
 * Downloads the text at an absolute URL through the base's client, skipping the endpoint and
 * parameter path, and shows the global busy indicator while the download runs.
 */
using CydaLin.Cherry.Framework.Phone;
using System;
using CydaLin.Cherry.Service.Async;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetHtmlHttpTask : AsyncHttpTask<string>
    {
        private string url;
        /// <summary>
        /// The base gets an empty endpoint because Execute uses the stored url instead.
        /// </summary>
        public GetHtmlHttpTask(string url)
            : base("")
        {
            this.url = url;
        }

        protected override string GetParameter()
        {
            return null;
        }

        protected override string GetResult(string value)
        {
            return value;
        }

        public override void Execute()
        {
            CydaLin.Cherry.Framework.Phone.GlobalIndicator.Instance.StartBusy("", true);
            // UriKind.Absolute makes a relative url throw UriFormatException here.
            client.DownloadStringAsync(new Uri(url, UriKind.Absolute));
            client.DownloadStringCompleted += (sender, e) =>
            {
                CydaLin.Cherry.Framework.Phone.GlobalIndicator.Instance.StopBusy();
                // On error the busy indicator has already been stopped, then the faulted flag is
                // set and OnFault is raised. Otherwise the reply text passes through GetResult
                // unchanged.
                if (e.Error != null)
                {
                    this.isFaulted = true;
                    this.OnFault(new FaultEventArgs(e.Error));
                }
                else
                {
                    this.isCompleted = true;
                    this.OnCompleted(new CompleteEventArgs<string>(GetResult(e.Result)));
                }
            };
        }
    }
}
