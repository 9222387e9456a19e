/*
 * Posts to the section-login endpoint with the bundle's string form as the parameter and
 * deserializes the reply into an Account.
 */
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class SectionLoginHttpTask : AsyncHttpTask<Account>
    {
        private SectionLoginBundle bundle;

        public SectionLoginHttpTask(SectionLoginBundle bundle)
            : base(Constants.Url_Section_Login)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override Account GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            // Any exception from deserialization is swallowed and returned as null, so a malformed
            // reply and an empty one look the same to callers.
            try
            {
                var rlt = JsonHelper.Deserialize<Account>(value);
                return rlt;
            }
            catch
            {
                return null; 
            }
        }
    }
}
