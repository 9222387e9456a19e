/*
 * Holds per-target binding state. SocialSettings owns one ThirdPartyBindItem subclass per target
 * and creates each one in its constructor, so none of its thirteen properties is null after
 * construction. Each subclass fixes AccountType and BindTitle in its own constructor and decides,
 * through IsBind, which of its credential fields must be non-empty; ClearBind nulls exactly those
 * fields, so IsBind turns false. Base-class setters raise OnPropertyChanged on every assignment,
 * while subclass credential properties are plain auto-properties that raise nothing. Serialized
 * keys come from the DataMember names, not the C# property names.
 */
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Service.Settings
{
    /// <summary>
    /// 社区设置
    /// </summary>
    [DataContract]
    public class SocialSettings : ModelBase<SocialSettings>
    {
        /// <summary>
        /// Only the first five items get IsShare set to true; the other eight keep the false from
        /// the isShare field initializer. Each object initializer runs after that item's
        /// constructor, so the true value overrides the base default and raises a change
        /// notification.
        /// </summary>
        public SocialSettings()
        {
            CydaLin = new CydaLinBindItem() { IsShare = true };
            SinaWeibo = new SinaBindItem() { IsShare = true };
            TencentWeibo = new TencentBindItem() { IsShare = true };
            Renren = new RenrenBindItem() { IsShare = true };
            HuaBan = new HuaBanBindItem() { IsShare = true };

            // These empty initializers leave IsShare false and keep only what each item's
            // constructor assigned.
            GoogleReader = new GoogleReaderBindItem() { };
            DouBanBroadcast = new DouBanBroadcastBindItem() { };
            YouDaoNote = new YouDaoNoteBindItem() { };
            YinXiang = new YinXiangBindItem() { };
            Evernote = new EvernoteBindItem() { };
            Instapaper = new InstapaperBindItem() { };
            Pocket = new PocketBindItem() { };
            Email = new EmailBindItem() { };
        }

        /// <summary>
        /// 鲜果社区
        /// </summary>
        [DataMember(Name = "cydalin")]
        public CydaLinBindItem CydaLin { set; get; }

        /// <summary>
        /// 新浪微博
        /// </summary>
        [DataMember(Name = "sina_weibo")]
        public SinaBindItem SinaWeibo { set; get; }

        /// <summary>
        /// 腾讯微博
        /// </summary>
        [DataMember(Name = "tencent_weibo")]
        public TencentBindItem TencentWeibo { set; get; }

        /// <summary>
        /// 人人网
        /// </summary>
        [DataMember(Name = "renren")]
        public RenrenBindItem Renren { set; get; }

        /// <summary>
        /// 花瓣网
        /// </summary>
        [DataMember(Name = "hua_ban")]
        public HuaBanBindItem HuaBan { set; get; }

        /// <summary>
        /// 豆瓣广播
        /// </summary>
        [DataMember(Name = "douban_broadcast")]
        public DouBanBroadcastBindItem DouBanBroadcast { set; get; }

        /// <summary>
        /// 有道云笔记
        /// </summary>
        [DataMember(Name = "youdao_note")]
        public YouDaoNoteBindItem YouDaoNote { set; get; }

        /// <summary>
        /// 印象笔记
        /// </summary>
        [DataMember(Name = "yin_xiang")]
        public YinXiangBindItem YinXiang { set; get; }

        /// <summary>
        /// Evernote International
        /// </summary>
        [DataMember(Name = "evernote")]
        public EvernoteBindItem Evernote { set; get; }

        /// <summary>
        /// Instapaper
        /// </summary>
        [DataMember(Name = "instapaper")]
        public InstapaperBindItem Instapaper { set; get; }

        /// <summary>
        /// Pocket
        /// </summary>
        [DataMember(Name = "pocket")]
        public PocketBindItem Pocket { set; get; }

        /// <summary>
        /// 电子邮件
        /// </summary>
        [DataMember(Name = "email")]
        public EmailBindItem Email { set; get; }

        /// <summary>
        /// Google Reader
        /// </summary>
        [DataMember(Name = "google_reader")]
        public GoogleReaderBindItem GoogleReader { set; get; }
    }

    /// <summary>
    /// 绑定第三方
    /// </summary>
    [DataContract]
    public class ThirdPartyBindItem : ModelBase<ThirdPartyBindItem>
    {
        /// <summary>
        /// 账号类型
        /// </summary>
        private ThirdPartyBindType accountType;
        /// <summary>
        /// Has no DataMember attribute, so data contract serialization skips it; the value comes
        /// only from the subclass constructor.
        /// </summary>
        public ThirdPartyBindType AccountType
        {
            // This setter, like every other setter in this class, notifies on each assignment
            // without comparing old and new values.
            set
            {
                accountType = value;
                OnPropertyChanged(m => m.AccountType);
            }
            get
            {
                return accountType;
            }
        }

        /// <summary>
        /// 分享相关选项
        /// </summary>
        private bool isShare = false;
        /// <summary>
        /// The key is_Share has a capital S; data contract names match case-sensitively, so
        /// changing the case would stop already serialized values from being read back.
        /// </summary>
        [DataMember(Name = "is_Share")]
        public bool IsShare
        {
            set
            {
                isShare = value;
                OnPropertyChanged(m => m.IsShare);
            }
            get
            {
                return isShare;
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string bindTitle;
        /// <summary>
        /// Serialized as share_title; every subclass constructor assigns a fixed title here.
        /// </summary>
        [DataMember(Name = "share_title")]
        public string BindTitle
        {
            set
            {
                bindTitle = value;
                OnPropertyChanged(m => m.BindTitle);
            }
            get
            {
                return bindTitle;
            }
        }


        /// <summary>
        /// 图片路径
        /// </summary>
        private string imageUrl;
        /// <summary>
        /// Carries no DataMember attribute and is set by no constructor here, so it starts null.
        /// </summary>
        public string ImageUrl
        {
            set
            {
                imageUrl = value;
                OnPropertyChanged(m => m.ImageUrl);
            }
            get
            {
                return imageUrl;
            }
        }

        private bool isLastLine;
        /// <summary>
        /// Also not serialized, and it starts false.
        /// </summary>
        public bool IsLastLine
        {
            set
            {
                isLastLine = value;
                OnPropertyChanged(m => m.IsLastLine);
            }
            get
            {
                return isLastLine;
            }
        }

        /// <summary>
        /// 是否设置了绑定
        /// </summary>
        /// <returns></returns>
        public virtual bool IsBind()
        {
            // Default for subclasses that do not override IsBind: reports unbound.
            return false;
        }

        /// <summary>
        /// 清除绑定
        /// </summary>
        public virtual void ClearBind() { }
    }

    /// <summary>
    /// 鲜果社区
    /// </summary>
    public class CydaLinBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Assigns only AccountType and BindTitle; with no credential fields, this item keeps the
        /// base IsBind, which returns false, and the base ClearBind, which does nothing.
        /// </summary>
        public CydaLinBindItem()
        {
            this.AccountType = ThirdPartyBindType.CydaLin;
            this.BindTitle = "鲜果社区";
        }

    }

    /// <summary>
    /// 新浪微博
    /// </summary>
    public class SinaBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Every bind-item constructor follows this pattern: the base constructor runs first and
        /// leaves isShare false, then AccountType and BindTitle are assigned, each raising a change
        /// notification.
        /// </summary>
        public SinaBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.SinaWeibo;
            this.BindTitle = "新浪微博";
        }

        /// <summary>
        /// SectionID and SectionType are plain auto-properties, so assigning them raises no change
        /// notification, unlike the base-class properties.
        /// </summary>
        [DataMember(Name = "section_id")]
        public string SectionID { set; get; }

        [DataMember(Name = "section_type")]
        public string SectionType { set; get; }

        /// <summary>
        /// Bound only when both section values are non-empty: SectionID "123" with SectionType ""
        /// gives false, while a whitespace-only value still counts as present.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.SectionID) || string.IsNullOrEmpty(this.SectionType))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulls both section values, so IsBind returns false afterwards; IsShare and BindTitle
        /// keep their values.
        /// </summary>
        public override void ClearBind()
        {
            SectionID = null;
            SectionType = null;
        }
    }

    /// <summary>
    /// 腾讯微博
    /// </summary>
    public class TencentBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Same shape as SinaBindItem: the same keys, section_id and section_type, and the same
        /// rule that both must be set.
        /// </summary>
        public TencentBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.TencentWeibo;
            this.BindTitle = "腾讯微博";
        }

        [DataMember(Name = "section_id")]
        public string SectionID { set; get; }

        [DataMember(Name = "section_type")]
        public string SectionType { set; get; }

        /// <summary>
        /// Returns false as soon as either section value is null or empty.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.SectionID) ||
                string.IsNullOrEmpty(this.SectionType))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulling both values makes IsBind false.
        /// </summary>
        public override void ClearBind()
        {
            SectionID = null;
            SectionType = null;
        }
    }

    /// <summary>
    /// 人人网
    /// </summary>
    public class RenrenBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Follows the same rules as SinaBindItem and TencentBindItem; only AccountType and
        /// BindTitle differ.
        /// </summary>
        public RenrenBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.RenRen;
            this.BindTitle = "人人网";
        }

        [DataMember(Name = "section_id")]
        public string SectionID { set; get; }

        [DataMember(Name = "section_type")]
        public string SectionType { set; get; }

        /// <summary>
        /// Requires both SectionID and SectionType to be non-empty.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.SectionID) || string.IsNullOrEmpty(this.SectionType))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears both section values.
        /// </summary>
        public override void ClearBind()
        {
            SectionID = null;
            SectionType = null;
        }
    }

    /// <summary>
    /// 花瓣网
    /// </summary>
    public class HuaBanBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Token-based item with four serialized fields, of which three decide binding.
        /// </summary>
        public HuaBanBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.HuaBan;
            this.BindTitle = "花瓣网";
        }

        /// <summary>
        /// Serialized as access_token; IsBind requires it to be non-empty.
        /// </summary>
        [DataMember(Name = "access_token")]
        public string AccessToken { set; get; }

        /// <summary>
        /// Serialized as access_secret; IsBind does not test it.
        /// </summary>
        [DataMember(Name = "access_secret")]
        public string AccessSecret { set; get; }

        [DataMember(Name = "refresh_token")]
        public string RefreshToken { set; get; }

        [DataMember(Name = "token_type")]
        public string TokenType { set; get; }

        /// <summary>
        /// All three of AccessToken, RefreshToken and TokenType must be non-empty: "a", "b" and
        /// null gives false.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.AccessToken) ||
                string.IsNullOrEmpty(this.RefreshToken) ||
                string.IsNullOrEmpty(this.TokenType))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resets the three fields IsBind checks, so IsBind returns false afterwards.
        /// </summary>
        public override void ClearBind()
        {
            this.AccessToken = null;
            this.RefreshToken = null;
            this.TokenType = null;
        }
    }

    /// <summary>
    /// 豆瓣广播
    /// </summary>
    public class DouBanBroadcastBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Token-only item: a single serialized access_token decides binding, the same pattern as
        /// YouDaoNoteBindItem, YinXiangBindItem, GoogleReaderBindItem and EvernoteBindItem.
        /// </summary>
        public DouBanBroadcastBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.DouBanBroadcast;
            this.BindTitle = "豆瓣广播";
        }

        [DataMember(Name = "access_token")]
        public string AccessToken { set; get; }

        /// <summary>
        /// Bound when AccessToken is non-empty; an empty string counts as unbound.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.AccessToken))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulling the token is enough to make IsBind false.
        /// </summary>
        public override void ClearBind()
        {
            AccessToken = null;
        }
    }

    /// <summary>
    /// 有道云笔记
    /// </summary>
    public class YouDaoNoteBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Token-only item with the same rules as DouBanBroadcastBindItem.
        /// </summary>
        public YouDaoNoteBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.YouDaoNote;
            this.BindTitle = "有道云笔记";
        }

        [DataMember(Name = "access_token")]
        public string AccessToken { set; get; }

        /// <summary>
        /// A non-empty AccessToken means bound.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.AccessToken))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the token so IsBind reports false.
        /// </summary>
        public override void ClearBind()
        {
            AccessToken = null;
        }
    }

    /// <summary>
    /// 印象笔记
    /// </summary>
    public class YinXiangBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Token-only item, bound by a non-empty access_token.
        /// </summary>
        public YinXiangBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.YinXiang;
            this.BindTitle = "印象笔记";
        }

        [DataMember(Name = "access_token")]
        public string AccessToken { set; get; }

        /// <summary>
        /// Same check as the other token-only items.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.AccessToken))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulls the token so IsBind turns false.
        /// </summary>
        public override void ClearBind()
        {
            AccessToken = null;
        }
    }

    /// <summary>
    /// Instapaper
    /// </summary>
    public class InstapaperBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Credential item that needs both a user name and a password.
        /// </summary>
        public InstapaperBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.Instapaper;
            this.BindTitle = "Instapaper";
        }

        /// <summary>
        /// Serialized as user_name and pwd, the same keys PocketBindItem uses.
        /// </summary>
        [DataMember(Name = "user_name")]
        public string UserName { set; get; }

        [DataMember(Name = "pwd")]
        public string Pwd { set; get; }

        /// <summary>
        /// Both values must be non-empty, so a user name without a password reports unbound.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.UserName) || string.IsNullOrEmpty(this.Pwd))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears both credentials, which makes IsBind false.
        /// </summary>
        public override void ClearBind()
        {
            UserName = null;
            Pwd = null;
        }
    }

    /// <summary>
    /// Pocket
    /// </summary>
    public class PocketBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Same fields and rules as InstapaperBindItem; only AccountType and BindTitle differ.
        /// </summary>
        public PocketBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.Pocket;
            this.BindTitle = "Pocket";
        }

        [DataMember(Name = "user_name")]
        public string UserName { set; get; }

        [DataMember(Name = "pwd")]
        public string Pwd { set; get; }

        /// <summary>
        /// Requires both UserName and Pwd to be non-empty.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.UserName) || string.IsNullOrEmpty(this.Pwd))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulls both credentials.
        /// </summary>
        public override void ClearBind()
        {
            UserName = null;
            Pwd = null;
        }
    }

    /// <summary>
    /// 电子邮件
    /// </summary>
    public class EmailBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Item bound by a single email address.
        /// </summary>
        public EmailBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.Email;
            this.BindTitle = "Email";
        }

        /// <summary>
        /// Serialized as email_address; this one value decides binding.
        /// </summary>
        [DataMember(Name = "email_address")]
        public string EmailAddress { set; get; }

        /// <summary>
        /// Any non-empty string counts as bound, because the address format is not checked here.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.EmailAddress))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulls the address so IsBind becomes false.
        /// </summary>
        public override void ClearBind()
        {
            EmailAddress = null;
        }
    }

    /// <summary>
    /// Google Reader
    /// </summary>
    public class GoogleReaderBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Token-only item, bound by a non-empty access_token.
        /// </summary>
        public GoogleReaderBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.GoogleReader;
            this.BindTitle = "Google Reader";
        }

        [DataMember(Name = "access_token")]
        public string AccessToken { set; get; }

        /// <summary>
        /// Bound exactly when AccessToken is neither null nor empty.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.AccessToken))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the token so the item reports unbound.
        /// </summary>
        public override void ClearBind()
        {
            AccessToken = null;
        }
    }

    /// <summary>
    /// Evernote International
    /// </summary>
    public class EvernoteBindItem : ThirdPartyBindItem
    {
        /// <summary>
        /// Token-only item with the same access_token rule as the other token items.
        /// </summary>
        public EvernoteBindItem()
            : base()
        {
            this.AccountType = ThirdPartyBindType.Evernote;
            this.BindTitle = "Evernote International";
        }

        [DataMember(Name = "access_token")]
        public string AccessToken { set; get; }

        /// <summary>
        /// A non-empty AccessToken means bound.
        /// </summary>
        public override bool IsBind()
        {
            if (string.IsNullOrEmpty(this.AccessToken))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nulls the token so IsBind returns false.
        /// </summary>
        public override void ClearBind()
        {
            AccessToken = null;
        }
    }

}
