/*
 * Sends a social login request, built from a SocialLoginBundle, to the endpoint passed to the base
 * task, and turns the JSON reply into an Account. The base class drives the request; this class
 * only supplies the body and parses the response.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using Async;
    using Framework.Phone;
    using Framework.Utils;
    using Params;
    using Models;

    public class SNSLoginHttpTask : AsyncHttpTask<Account>
    {
        private SocialLoginBundle bundle;

        public SNSLoginHttpTask(SocialLoginBundle bundle) : base(Constants.Url_Sns_Login)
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

            // An empty reply and JSON that fails to deserialise both give null, so a caller cannot
            // tell the two cases apart.
            try
            {
                var result = JsonHelper.Deserialize<Account>(value);
                return result;
            }
            catch
            {
                return null;
            }           
        }
    }
}
