/*
 * Fetches comments with the bundle's query string and parses the JSON reply into a Comments
 * object.
 */
using System;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetCommentHttpTask : AsyncHttpTask<Comments>
    {
        private GetCommentBundle bundle;

        public GetCommentHttpTask(GetCommentBundle bundle) : base(Constants.Url_Get_Comment_New)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return this.bundle.ToString(); 
        }

        protected override Comments GetResult(string value)
        {
            // An empty reply completes with null instead of faulting.
            if (String.IsNullOrEmpty(value))
                return null;
            Comments result = JsonHelper.Deserialize<Comments>(value);
            return result;
        }
    }
}
