using System;
using System.Net.Http;
using System.Windows;
using CydaLin.Cherry.OpenAPI;
using CydaLin.Cherry.OpenAPI.Common;
using CydaLin.Cherry.OpenAPI.UserControls;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    /// <summary>
    /// The web sign-in as OpenAccountLogin runs it: OAuthControl's browser goes through the proxy to
    /// the server's sign-in stand-in and the token comes back from its redirect.
    /// </summary>
    public class OpenApiTests
    {
        [Fact]
        public void SinaSignIn_ThroughOAuthControl_GetsTheTokenTheServiceIssued()
        {
            Deployment.Reset();
            TestServer.UseProxy();
            var authorize = new SinaAuthorize();
            var control = new OAuthControl();
            GetTokenComplatedArgs result = null;
            object sender = null;
            control.Initialize(authorize);
            control.GetTokenComplated += (s, e) => { sender = s; result = e; };

            Assert.True(Deployment.Current.Dispatcher.PumpUntil(() => result != null, TimeSpan.FromSeconds(10)));
            Assert.Equal(AuthorizeStatus.Success, result.Status);
            Assert.Same(authorize, sender);
            // The service knows the token: its token endpoint answers for it.
            string grant = new HttpClient().GetStringAsync("http://api.weibo.com/oauth/sina/token?access_token=" + result.Token.Access_Token).Result;
            Assert.Contains("\"access_token\":\"" + result.Token.Access_Token + "\"", grant);
        }
    }
}
