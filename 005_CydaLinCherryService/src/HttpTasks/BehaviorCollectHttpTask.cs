/*
 * Sends usage data to the stay-time endpoint and reduces the reply to a boolean with a substring
 * test. It runs without the busy indicator.
 */
using System;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Caching;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class BehaviorCollectHttpTask:AsyncHttpTask<Boolean>
    {
        private BehaviorCollectBundle bundle;

        public BehaviorCollectHttpTask(BehaviorCollectBundle bundle)
            :base(Constants.Url_Behavior_Collect)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override Boolean GetResult(string value)
        {
            if (String.IsNullOrEmpty(value))
                return false;
            // Any reply containing "true" anywhere counts as success; for example, {"result":true}
            // gives true, and {"result":false} gives false.
            if (value.Contains("true"))
                return true;
            return false;
        }

        /// <summary>
        /// Returning false makes Execute skip starting and stopping the busy indicator.
        /// </summary>
        protected override Boolean IsLongRunning
        {
            get
            {
                return false;
            }
        }
    }
}
