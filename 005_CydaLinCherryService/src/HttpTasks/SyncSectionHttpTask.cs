/*
 * Posts a SyncSectionBundle to the Url_Sync_Section endpoint and parses the reply into a
 * SyncSection. Execute sets the form-encoded headers, attaches a completion handler and then
 * starts the upload to the address from ResolveUri. The handler marks the task faulted on an
 * error. Otherwise it marks the task completed and raises OnCompleted with whatever GetResult
 * returns, which may be null.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using Async;
    using Framework.Phone;
    using Framework.Utils;
    using Params;
    using Models;
    using System;
    using System.Net;

    public class SyncSectionHttpTask : AsyncHttpTask<SyncSection>
    {
        private SyncSectionBundle bundle;
        public SyncSectionHttpTask(SyncSectionBundle bundle) : base(Constants.Url_Sync_Section)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        public override void Execute()
        {

            string param = GetParameter();

            this.client.Headers[HttpRequestHeader.ContentLength] = param.Length.ToString();
            this.client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

            this.client.UploadStringCompleted += (sender, e) =>
                {
                    // Only e.Error is checked; a cancellation without an error falls through to
                    // the success branch.
                    if (e.Error != null)
                    {
                        this.isFaulted = true;
                        this.OnFault(new Async.FaultEventArgs(e.Error));
                    }                    
                    else
                    {
                        // isCompleted is set before OnCompleted runs, so listeners already see the
                        // task as complete.
                        this.isCompleted = true;
                        this.OnCompleted(new CompleteEventArgs<SyncSection>(this.GetResult(e.Result)));
                    }
                };

            this.client.UploadStringAsync(this.ResolveUri(), "POST", param);
        }


        protected override Uri ResolveUri()
        {
            var baseUrl = Constants.Api_Base_Url;
            var url = string.Format("{0}{1}.{2}", baseUrl, Constants.Url_Sync_Section, Constants.Api_Format);
            return new Uri(url);
        }

        protected override SyncSection GetResult(string value)
        {
            // The literal text "null", which is a JSON null body, is treated like an empty reply
            // and gives null.
            if (string.IsNullOrEmpty(value)|| value=="null")
            {
                return null;
            }

            try
            {
                var result = JsonHelper.Deserialize<SyncSection>(value);

                // A missing Data list is replaced with an empty collection, so a non-null result
                // always has a usable Data. If Deserialize returns null, the Data access throws
                // and the catch returns null.
                if (result.Data == null)
                {
                    result.Data = new System.Collections.ObjectModel.ObservableCollection<SectionLite>();
                }
                return result;
            }
            catch
            {
                return null;
            }
        }
    }
}
