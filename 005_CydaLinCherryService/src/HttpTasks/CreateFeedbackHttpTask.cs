/*
 * Submits user feedback built from the bundle and parses the JSON reply into a Result.
 */
using System;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Caching;
namespace CydaLin.Cherry.Service.HttpTasks
{
    public class CreateFeedbackHttpTask : AsyncHttpTask<Result>
    {
        private CreateFeedbackBundle bundle;

        public CreateFeedbackHttpTask(CreateFeedbackBundle bundle)
            : base(Constants.Url_Create_Feedback)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override Result GetResult(string value)
        {
            // An empty reply completes with a null Result, so handlers must check for null before
            // reading it.
            if (String.IsNullOrEmpty(value))
                return null;
            return JsonHelper.Deserialize<Result>(value);
        }
    }
}
