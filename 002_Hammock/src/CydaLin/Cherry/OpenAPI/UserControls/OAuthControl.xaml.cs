/*
 * Runs an interactive authorization inside a web browser control for one AuthorizeBase. Initialize
 * asks the authorizer for a start URL and navigates to it. Every later navigation is checked for
 * an error URL or an authorize response. The token is parsed either from the URL while navigating,
 * or from the page markup once it has loaded, depending on IsHtmlGetToken. All results go through
 * OnGetTokenComplated, which shares the isGetingToken flag and the busy indicator with the
 * navigation handlers.
 */
using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.OpenAPI.Common;
using System.Windows.Threading;

namespace CydaLin.Cherry.OpenAPI.UserControls
{
    public partial class OAuthControl : UserControl
    {
        /// <summary>
        /// Set by Initialize and used by every navigation handler, so Initialize must run before
        /// the browser navigates.
        /// </summary>
        AuthorizeBase authorizeBase;
        /// <summary>
        /// Backing delegate for GetTokenComplated; it is raised only from OnGetTokenComplated.
        /// </summary>
        event EventHandler<GetTokenComplatedArgs> gd;
        public event EventHandler<GetTokenComplatedArgs> GetTokenComplated
        {
            add
            {
                gd += value;
            }
            remove
            {
                gd -= value;
            }
        }
        /// <summary>
        /// True while GetToken is running, so LoadCompleted leaves the busy indicator showing until
        /// the token result arrives.
        /// </summary>
        bool isGetingToken = false;
        public OAuthControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Single exit for success and failure: it resets the flag and stops the indicator. Only
        /// when there are subscribers does it queue cookie clearing and the event onto the UI
        /// thread.
        /// </summary>
        void OnGetTokenComplated(object sender, GetTokenComplatedArgs e)
        {
            isGetingToken = false;
            GlobalIndicator.Instance.StopBusy();
            if (gd != null)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    webbrowser.ClearCookiesAsync();
                    gd(sender, e);
                });
            }
        }

        void ClearCookie()
        {
            // Any script error is swallowed, so a page that rejects script doesn't throw into the
            // caller.
            try
            {
                // Defines deleteCookie, which writes an empty value dated ten seconds in the past,
                // and window.Initialize, which splits document.cookie on ';' and passes each name
                // to deleteCookie.
                webbrowser.InvokeScript("eval", @"function deleteCookie(name){
                         var date=new Date();
                           date.setTime(date.getTime()-10000);
                           document.cookie=name+'=; expire='+date.toGMTString();
                        }
                        window.Initialize=function() {
                            var cookies = document.cookie.split(';'); 
                            for (var i = 0; i < cookies.length; i++)
                            {
                              var arr = cookies[i].split('=')[0];
                              deleteCookie(arr);
                            }
                        }");
                // Must follow the eval above, which defines the function it calls.
                webbrowser.InvokeScript("Initialize");

                var r = webbrowser.InvokeScript("eval", "document.cookie");
                var coo = r.ToString();
            }
            catch (Exception)
            {

            }
        }

        public void Initialize(AuthorizeBase authorizeBase)
        {
            isGetingToken = false;
            // The flow starts without cookies left from an earlier session.
            webbrowser.ClearCookiesAsync();
            this.authorizeBase = authorizeBase;

            GlobalIndicator.Instance.StartBusy("", true);
            authorizeBase.GetAuthorizeUrl((hasGet, Url) =>
            {
                GlobalIndicator.Instance.StopBusy();
                if (hasGet)
                {
                    // Url arrives as object; its string must be an absolute URI, otherwise the Uri
                    // constructor throws.
                    webbrowser.Navigate(new Uri(Url.ToString(), UriKind.Absolute));
                }
                else
                {
                    // If no URL can be obtained, the flow ends at once with status Others.
                    OnGetTokenComplated(authorizeBase, new GetTokenComplatedArgs() { Status = AuthorizeStatus.Others });
                }
            });
        }

        /// <summary>
        /// Checks each URL before it loads. An error URL ends the flow with the authorizer's
        /// status. An authorize URL is parsed here only when the token isn't read from HTML. For
        /// example, a URL containing "access_token=" for YouDaoAuthorize goes straight to
        /// StartGetToken.
        /// </summary>
        private void webbrowser_Navigating(object sender, NavigatingEventArgs e)
        {
            GlobalIndicator.Instance.StartBusy("", true);
            string url = e.Uri.AbsoluteUri;
            if (authorizeBase.IsResponseError(url))
            {
                OnGetTokenComplated(authorizeBase, new GetTokenComplatedArgs() { Status = authorizeBase.GetResponseErrorStatue(url) });
                return;
            }
            if (authorizeBase.IsAuthorizeResponse(url) && authorizeBase.IsHtmlGetToken == false)
            {
                StartGetToken(url);
            }
        }

        /// <summary>
        /// The state passed in is either a URL or the page markup. A successful analysis leaves the
        /// token in the authorizer for GetToken; otherwise the flow ends with Others.
        /// </summary>
        void StartGetToken(string state)
        {
            var IsCorrect = authorizeBase.AuthorizeResponseAnalysis(state);
            if (IsCorrect)
            {
                isGetingToken = true;
                GlobalIndicator.Instance.StartBusy("", true);
                authorizeBase.GetToken(p =>
                {
                    OnGetTokenComplated(authorizeBase, p);
                });
                return;
            }
            else
            {
                OnGetTokenComplated(authorizeBase, new GetTokenComplatedArgs() { Status = AuthorizeStatus.Others });
            }
        }

        /// <summary>
        /// Stops the indicator unless a token fetch is under way. For HTML-based authorizers, it
        /// reads the loaded page markup and parses it.
        /// </summary>
        private void webbrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            if (isGetingToken == false)
            {
                GlobalIndicator.Instance.StopBusy();
            }

            string url = e.Uri.AbsoluteUri;
            if (authorizeBase.IsAuthorizeResponse(url))
            {
                if (authorizeBase.IsHtmlGetToken)
                {
                    string state = webbrowser.SaveToString();
                    StartGetToken(state);
                }
            }
        }

        private void webbrowser_Navigated(object sender, NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Only stops the indicator; no completion event is raised here.
        /// </summary>
        private void webbrowser_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            GlobalIndicator.Instance.StopBusy();
        }
    }
}
