/*
 * Requests the detail of a status with the bundle's string form as the parameter and deserializes
 * the JSON reply into one StatusDetail object.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Framework.Utils;
    using CydaLin.Cherry.Service;
    using CydaLin.Cherry.Service.Async;
    using CydaLin.Cherry.Service.Models;
    using CydaLin.Cherry.Service.Params;

    public class GetStatusDetailHttpTask : AsyncHttpTask<StatusDetail>
    {
        private GetStatusDetailBundle bundle;

        public GetStatusDetailHttpTask(GetStatusDetailBundle bundle)
            : base(Constants.Url_Get_StatusDetail)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override StatusDetail GetResult(string value)
        {
            // A null or empty reply returns null without calling JsonHelper, and no exceptions are
            // caught here.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            StatusDetail rlt = JsonHelper.Deserialize<StatusDetail>(value);
            return rlt;
        }
    }
}
