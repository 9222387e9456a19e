namespace CydaLin.Cherry.OpenAPI
{
    /// <summary>
    /// 印象笔记：same flow as Evernote, on the China service.
    /// </summary>
    public class YinXiangAuthorize : WebAuthorize
    {
        public YinXiangAuthorize()
            : base("http://app.yinxiang.com/oauth/yinxiang/authorize?response_type=token", "http://app.yinxiang.com/oauth/yinxiang/callback")
        {
        }
    }
}
