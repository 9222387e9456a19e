/*
 * Enumerations that configure OAuth: where parameters travel (header or URL/post), the signature
 * algorithm, whether the signature is escaped, and which stage of the flow a request belongs to.
 */
namespace Hammock.Authentication.OAuth
{
    public enum OAuthParameterHandling
    {
        HttpAuthorizationHeader = 0,
        UrlOrPostParameters = 1,
    }

    public enum OAuthSignatureMethod
    {
        HmacSha1 = 0,
        PlainText = 1,
        RsaSha1 = 2,
    }

    public enum OAuthSignatureTreatment
    {
        Escaped = 0,
        Unescaped = 1,
    }

    public enum OAuthType
    {
        RequestToken = 0,
        AccessToken = 1,
        ProtectedResource = 2,
        ClientAuthentication = 3,
    }
}
