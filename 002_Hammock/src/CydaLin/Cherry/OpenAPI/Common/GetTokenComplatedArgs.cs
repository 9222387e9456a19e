using System;

namespace CydaLin.Cherry.OpenAPI.Common
{
    /// <summary>
    /// Result of a sign-in. ErrorMsg is set on every failure, since the password page shows it.
    /// </summary>
    public class GetTokenComplatedArgs : EventArgs
    {
        public AuthorizeStatus Status { get; set; }
        public AccessToken Token { get; set; }
        public string ErrorMsg { get; set; }
    }
}
