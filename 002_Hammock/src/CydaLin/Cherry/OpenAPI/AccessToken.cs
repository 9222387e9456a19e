/*
 * Carries the access token string; GetToken treats a null or empty value as no token.
 */
namespace CydaLin.Cherry.OpenAPI
{
    public class AccessToken
    {
        public string Access_Token { get; set; }
    }
}
