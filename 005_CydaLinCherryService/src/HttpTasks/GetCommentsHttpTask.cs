/*
 * Requests comments using the bundle's string form as the parameter and deserializes the JSON
 * reply into a single Comments object.
 */
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetCommentsHttpTask : AsyncHttpTask<Comments>
    {
        private GetCommentsBundle bundle;

        public GetCommentsHttpTask(GetCommentsBundle bundle)
            : base(Constants.Url_Get_Comments)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override Comments GetResult(string value)
        {
            // Null or empty reply text returns null without calling the deserializer; any other
            // text goes straight to JsonHelper.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            var rlt = JsonHelper.Deserialize<Comments>(value);
            return rlt;
        }
    }
}
