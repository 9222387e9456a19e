/*
 * Posts a UserRegisterBundle to the register endpoint and wraps the reply in a RegisterResult. If
 * the reply text contains an "error": key, it is read as an ErrorMessage and its text becomes
 * Message. Otherwise it is read as the new Account and IsSuccessed is set to true.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using Async;
    using Framework.Phone;
    using Framework.Utils;
    using Params;
    using Models;
    using System;

    public class UserRegisterHttpTask : AsyncHttpTask<RegisterResult>
    {
        private UserRegisterBundle bundle;

        public UserRegisterHttpTask(UserRegisterBundle bundle) : base(Constants.Url_User_Register)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }     

        protected override RegisterResult GetResult(string value)
        {
            RegisterResult response = new RegisterResult()
            {
                IsSuccessed = false//默认为注册失败
            };

            // An empty reply gives the default object with IsSuccessed false and no message.
            if (string.IsNullOrEmpty(value))
            {
                return response;
            }

            try
            {
                // This is a substring test on the raw text; for example {"error":"taken"} sets
                // Message to the Error value from ErrorMessage.
                if (value.Contains("\"error\":"))//带错误信息
                {
                    var error = JsonHelper.Deserialize<ErrorMessage>(value);
                    response.IsSuccessed = false;
                    response.Message = error.Error;                    
                    return response;
                }
                //注册成功
                var account = JsonHelper.Deserialize<Account>(value);
                response.IsSuccessed = true;
                response.Account = account;
                return response;
            }
            catch
            {
                // A parse failure returns null rather than the default failed response, so callers
                // must handle both null and IsSuccessed false.
                return null;
            }           
        }
    }
}
