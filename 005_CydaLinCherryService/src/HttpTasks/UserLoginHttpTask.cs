/*
 * Posts a UserLoginBundle to the login endpoint and parses the JSON reply into an Account. It
 * overrides only the body and the result parsing; the request itself is left to the base task.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using Async;
    using Framework.Phone;
    using Framework.Utils;
    using Params;
    using Models;

    public class UserLoginHttpTask : AsyncHttpTask<Account>
    {
        private UserLoginBundle bundle;

        public UserLoginHttpTask(UserLoginBundle bundle) : base(Constants.Url_User_Login)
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

            // An empty reply and a reply that fails to deserialise both return null, so the two
            // cases look the same to a caller.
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
