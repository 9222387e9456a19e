namespace CydaLin.Cherry.OpenAPI.Common
{
    /// <summary>
    /// Section-type codes of the social channels, as the server numbers them.
    /// </summary>
    public enum SocialNetworkType
    {
        ExtraFriends = 3,
        SinaMicroBlog = 4,
        TencentMicroBlog = 5,
        RenRenSpace = 9,
    }
}
