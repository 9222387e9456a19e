namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// Evernote International: the token comes back in the redirect to the callback page.
    /// </summary>
    public class EvernoteAuthorize : WebAuthorize
    {
        public EvernoteAuthorize()
            : base("http://www.evernote.com/oauth/evernote/authorize?response_type=token", "http://www.evernote.com/oauth/evernote/callback")
        {
        }
    }
}
