/*
 * Builds the grid of share targets for the current status or photo and sends the share to the
 * chosen service. InitializeShareItems or InitAllShareItems first sets the share type and builds a
 * list from the bind items kept in App.Settings.Social. LetUsShare either sends the user to a bind
 * page or calls DoShare. DoShare sends social targets to SocialSharePage.xaml and shares directly
 * to note, read-later and email targets. On that page, InitializeShareState and
 * InitializeEditableContent prepare the text and image, EditableShare sends the post, and the
 * result is broadcast as a "shareComplate" message. Most targets clear their stored binding when
 * the service reports an expired token.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;
using System.IO;

using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.OpenAPI;
using CydaLin.Cherry.OpenAPI.Common;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Settings;

namespace CydaLin.Cherry.Phone.ViewModels
{
    /// <summary>
    /// View model that pages bind to. It is reused across the share flow, so properties such as
    /// CurrentShareType and CurrentBindItem carry state from the target grid to the editable share
    /// page.
    /// </summary>
    public class ShareViewModel : ViewModelBase<ShareViewModel>
    {
        /// <summary>
        /// The navigation service is handed to the base class, and every page change in this class
        /// goes through base.NavigationService.
        /// </summary>
        public ShareViewModel(INavigationService nav)
            :base(nav)
        {

        }

        #region 属性

        private ObservableCollection<ThirdPartyBindItem> items;
        /// <summary>
        ///  可以分享的内容
        /// </summary>
        public ObservableCollection<ThirdPartyBindItem> Items
        {
            get { return items; }
            set
            {
                // Assigning the same collection instance again is ignored, so rebuilding the list
                // is what raises a change notification.
                if (items == value) { return; }
                items = value;
                OnPropertyChanged(m => m.Items);
            }
        }

        private ObservableCollection<ThirdPartyBindItem> allItems;
        /// <summary>
        /// 可分享的所有内容
        /// </summary>
        public ObservableCollection<ThirdPartyBindItem> AllItems
        {
            get { return allItems; }
            set
            {
                // Unlike Items, this setter raises the notification even when the same instance is
                // assigned again.
                allItems = value;
                OnPropertyChanged(m => m.AllItems);
            }
        }

        /// <summary>
        /// 分享跳转过来的东东
        /// </summary>
        public ShareSourceType CurrentShareType { get; set; }

        /// <summary>
        /// 绑定的项目
        /// </summary>
        public ThirdPartyBindItem CurrentBindItem { get; set; }

        /// <summary>
        /// False means the social share sends an empty picture URL. Photo shares start with it set
        /// to true.
        /// </summary>
        private bool isShareImage;
        /// <summary>
        /// 可编辑的界面里面是否分享图片
        /// </summary>
        public bool IsShareImage
        {
            get { return isShareImage; }
            set
            {
                isShareImage = value;
                OnPropertyChanged(m => m.IsShareImage);
            }
        }

        /// <summary>
        /// Set to true only for photo share types and false for status types. This class does not
        /// read it; it is exposed for binding.
        /// </summary>
        private bool isMustShareImage;
        /// <summary>
        /// 可编辑的 是否必须要分享
        /// </summary>
        public bool IsMustShareImage
        {
            get { return isMustShareImage; }
            set { isMustShareImage = value; OnPropertyChanged(m => m.IsMustShareImage); }
        }

        /// <summary>
        /// Thumbnail shown on the editable page. It is loaded either from a download or from
        /// isolated storage in InitializeEditableContent, and it is cleared by EditableShareReset.
        /// </summary>
        private BitmapImage showBitmapImage;
        /// <summary>
        /// 可编辑界面显示的图片
        /// </summary>
        public BitmapImage ShowBitmapImage
        {
            get
            {
                return showBitmapImage;
            }
            set
            {
                showBitmapImage = value;
                OnPropertyChanged(m => m.ShowBitmapImage);
            }
        }

        /// <summary>
        /// Holds a path in isolated storage. For photo shares, InitializeEditableContent checks it
        /// first before falling back to ShareImageUrl. It raises no change notification.
        /// </summary>
        public string ShowImageUrl { get; set; }

        /// <summary>
        /// URL sent to the service as the picture. It is set by InitializeShareState, replaced by
        /// the status image for status shares, and cleared on reset.
        /// </summary>
        private string shareImageUrl;
        /// <summary>
        /// 分享需要的图片
        /// </summary>
        public string ShareImageUrl
        {
            get
            {
                return shareImageUrl;
            }
            set
            {
                shareImageUrl = value;
                OnPropertyChanged(m => m.ShareImageUrl);
            }
        }

        /// <summary>
        /// Text of the post. It is checked by IsShareContentOK: it must not be empty and can be at
        /// most 140 characters.
        /// </summary>
        private string shareContent;
        public string ShareContent
        {
            get { return shareContent; }
            set
            {
                shareContent = value;
                OnPropertyChanged(m => m.ShareContent);
            }
        }

        private DelegateCommand deleteImageCommand;
        /// <summary>
        /// 删除分享的图片
        /// </summary>
        public DelegateCommand DeleteImageCommand
        {
            get
            {
                // Created lazily on first access, and the same command instance is returned
                // afterwards.
                return deleteImageCommand ?? (deleteImageCommand = new DelegateCommand(
                    () =>
                    {
                        // Removes the picture only by clearing the flag. ShareImageUrl is kept,
                        // and SocialShare and DouBanBroadcastShare read the flag to send an empty
                        // picture URL. HuaBanShare passes ShareImageUrl without checking this
                        // flag.
                        IsShareImage = false;
                    }));
            }
        }
        #endregion

        #region 方法

        #region 分享Items方法

        /// <summary>
        /// 初始化分享内容
        /// </summary>
        /// <param name="type"></param>
        public void InitializeShareItems(ShareSourceType type)
        {
            // Stored first because InitAllShareItems, InitializeEditableContent and the direct
            // share methods later branch on this value.
            CurrentShareType = type;
            // Builds the filtered list, which holds only targets with IsShare set plus a trailing
            // "更多" (more) tile.
            Items = GetIsShareItems(CurrentShareType);
        }

        /// <summary>
        /// 根据分享源获取分享ITEM
        /// 按照 分享器-》分享次数倒序排序
        /// </summary>
        /// <param name="type">分享源类型</param>
        /// <returns>可供分享的分享器</returns>
        public ObservableCollection<ThirdPartyBindItem> GetIsShareItems(ShareSourceType type)
        {
            // Only the two status types are matched explicitly. Any other value, including both
            // photo types, falls through to the photo target list.
            if (type == ShareSourceType.StatusArticle)
            {
                return GetArticleShareItems(false);
            }
            else if (type == ShareSourceType.StatusNoArticle)
            {
                return GetNoArticleShareItems(false);
            }
            else
            {
                // The photo list has the photo-sharing target but none of the note, read-later or
                // email targets.
                return GetPhotoShareItems(false);
            }
        }

        /// <summary>
        /// 获取所有文章分享器
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<ThirdPartyBindItem> GetArticleShareItems(bool isGetAll)
        {
            // A new collection is built on each call. The items added are the same bind objects
            // stored in App.Settings.Social, so any change made to them here (ImageUrl,
            // IsLastLine) also changes the stored settings.
            var items = new ObservableCollection<ThirdPartyBindItem>();

            // The order of these calls is the order of the tiles on screen.
            AddCydaLinShareItem(isGetAll, items);

            AddSinaWeiboShareItem(isGetAll, items);

            AddTencentWeiboShareItem(isGetAll, items);

            AddRenrenShareItem(isGetAll, items);

            AddDouBanBroadcastShareItem(isGetAll, items);

            AddYouDaoNoteShareItem(isGetAll, items);

            AddYinXiangShareItem(isGetAll, items);

            AddEvernoteShareItem(isGetAll, items);

            AddInstapaperShareItem(isGetAll, items);

            AddPocketShareItem(isGetAll, items);

            AddEmailShareItem(isGetAll, items);

            // With isGetAll false, the list is the user's chosen targets and ends with an add-more
            // tile. With isGetAll true, the full list is returned without that tile and without
            // marking a last row.
            if (!isGetAll)
            {
                // A new placeholder with AccountType None is created on every call. DoShare has no
                // case for None, so the page has to handle a tap on it.
                items.Add(new ThirdPartyBindItem()
                    {
                        AccountType = ThirdPartyBindType.None,
                        BindTitle = "更多",
                        ImageUrl = (string)Application.Current.Resources["CherryImageShareItemAddMore"]
                    });

                // Runs after the "更多" tile is added, so the count is at least 1 and the tile
                // itself is counted in the last row.
                InitializeLastIine(items);
            }

            return items;
        }

        /// <summary>
        /// 非文章分享器
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<ThirdPartyBindItem> GetNoArticleShareItems(bool isGetAll)
        {
            // Same order as the article list, but without the two read-later targets, which need
            // an article link.
            var items = new ObservableCollection<ThirdPartyBindItem>();

            AddCydaLinShareItem(isGetAll, items);

            AddSinaWeiboShareItem(isGetAll, items);

            AddTencentWeiboShareItem(isGetAll, items);

            AddRenrenShareItem(isGetAll, items);

            AddDouBanBroadcastShareItem(isGetAll, items);

            AddYouDaoNoteShareItem(isGetAll, items);

            AddYinXiangShareItem(isGetAll, items);

            AddEvernoteShareItem(isGetAll, items);

            AddEmailShareItem(isGetAll, items);

            if (!isGetAll)
            {
                items.Add(new ThirdPartyBindItem()
                {
                    AccountType = ThirdPartyBindType.None,
                    BindTitle = "更多",
                    ImageUrl = (string)Application.Current.Resources["CherryImageShareItemAddMore"]
                });

                InitializeLastIine(items);
            }

            return items;
        }

        /// <summary>
        /// 图片分享器
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<ThirdPartyBindItem> GetPhotoShareItems(bool isGetAll)
        {
            // The photo list is built like the others, but it adds the photo-sharing target and
            // leaves out the note, read-later and email targets.
            var items = new ObservableCollection<ThirdPartyBindItem>();

            AddCydaLinShareItem(isGetAll, items);

            AddSinaWeiboShareItem(isGetAll, items);

            AddTencentWeiboShareItem(isGetAll, items);

            AddRenrenShareItem(isGetAll, items);

            // Unlike the other Add methods, this one does not create a missing bind item. When the
            // setting is null, the target is left out even when isGetAll is true.
            AddHuaBanShareItem(isGetAll, items);

            AddDouBanBroadcastShareItem(isGetAll, items);

            if (!isGetAll)
            {
                items.Add(new ThirdPartyBindItem()
                {
                    AccountType = ThirdPartyBindType.None,
                    BindTitle = "更多",
                    ImageUrl = (string)Application.Current.Resources["CherryImageShareItemAddMore"]
                });

                InitializeLastIine(items);
            }

            return items;
        }

        /// <summary>
        /// 初始化最后一行，当前模式下每4个一行
        /// 如果个数除以4能整除的话则从最后开始倒数4个先前直接为最后一行列
        /// 如果不能则从为(Count/4)*4
        /// </summary>
        private void InitializeLastIine(ObservableCollection<ThirdPartyBindItem> items)
        {
            // Marks the tiles in the final row of a four-column grid. For example, with 8 items, 8
            // % 4 == 0, so index = 4 and items 4 to 7 are marked. With 10 items, index = 10 / 4 *
            // 4 = 8, so items 8 and 9 are marked.
            int index = 0;

            // A count that divides evenly leaves a full last row, so it starts exactly four from
            // the end instead of at Count itself.
            if (items.Count % 4 == 0)
            {
                index = items.Count - 4;
            }
            else
            {
                // Integer division drops the remainder. With 1 to 3 items this gives 0, so every
                // tile is in the last row.
                index = items.Count / 4 * 4;
            }

            // Clears the flag on every item first. The bind objects are shared and reused, so they
            // may still carry a flag from an earlier list.
            foreach (var item in items)
            {
                item.IsLastLine = false;
            }

            // Uses n to hold the count taken once before the loop. The loop runs from the first
            // tile of the last row to the end.
            for (int i = index, n = items.Count; i < n; i++)
            {
                items[i].IsLastLine = true;
            }
        }

        /// <summary>
        /// 初始化分享内容
        /// </summary>
        public void InitAllShareItems()
        {
            // Relies on CurrentShareType being set by an earlier InitializeShareItems call. Before
            // that, it holds the enum's default value.
            if (CurrentShareType == ShareSourceType.StatusArticle)
            {
                AllItems = GetArticleShareItems(true);
            }
            else if (CurrentShareType == ShareSourceType.StatusNoArticle)
            {
                AllItems = GetNoArticleShareItems(true);
            }
            else
            {
                // Like GetIsShareItems, this else branch covers every non-status type.
                AllItems = GetPhotoShareItems(true);
            }
        }

        /// <summary>
        /// 添加Email
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddEmailShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            // A missing setting is replaced by a new default bind item. Calling this method
            // therefore also fills the shared settings object.
            if (App.Settings.Social.Email == null)
            {
                App.Settings.Social.Email = new EmailBindItem();
            }

            // The target is listed when the full list is requested or when the user has marked it
            // for sharing.
            if (isGetAll || App.Settings.Social.Email.IsShare)
            {
                // The icon is read from the application resources each time, so the stored item's
                // ImageUrl is overwritten on every build.
                App.Settings.Social.Email.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemEmail"];
                // The settings object itself is added, not a copy.
                items.Add(App.Settings.Social.Email);
            }
        }

        /// <summary>
        /// 添加Pocket
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddPocketShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.Pocket == null)
            {
                App.Settings.Social.Pocket = new PocketBindItem();
            }

            if (isGetAll || App.Settings.Social.Pocket.IsShare)
            {
                App.Settings.Social.Pocket.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemPocket"];
                items.Add(App.Settings.Social.Pocket);
            }
        }

        /// <summary>
        /// 添加InstaPaper
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddInstapaperShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.Instapaper == null)
            {
                App.Settings.Social.Instapaper = new InstapaperBindItem();
            }

            if (isGetAll || App.Settings.Social.Instapaper.IsShare)
            {
                App.Settings.Social.Instapaper.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemInstapaper"];
                items.Add(App.Settings.Social.Instapaper);
            }
        }

        /// <summary>
        /// 添加印象笔记
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddYinXiangShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.YinXiang == null)
            {
                App.Settings.Social.YinXiang = new YinXiangBindItem();
            }

            if (isGetAll || App.Settings.Social.YinXiang.IsShare)
            {
                App.Settings.Social.YinXiang.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemEvernote"];
                items.Add(App.Settings.Social.YinXiang);
            }
        }

        /// <summary>
        /// 添加evernote
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddEvernoteShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.Evernote == null)
            {
                App.Settings.Social.Evernote = new EvernoteBindItem();
            }

            if (isGetAll || App.Settings.Social.Evernote.IsShare)
            {
                App.Settings.Social.Evernote.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemEvernote"];
                items.Add(App.Settings.Social.Evernote);
            }
        }

        /// <summary>
        /// 添加有道云笔记
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddYouDaoNoteShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.YouDaoNote == null)
            {
                App.Settings.Social.YouDaoNote = new YouDaoNoteBindItem();
            }

            if (isGetAll || App.Settings.Social.YouDaoNote.IsShare)
            {
                App.Settings.Social.YouDaoNote.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemYouDao"];
                items.Add(App.Settings.Social.YouDaoNote);
            }
        }

        /// <summary>
        /// 添加豆瓣广播分享
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddDouBanBroadcastShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.DouBanBroadcast == null)
            {
                App.Settings.Social.DouBanBroadcast = new DouBanBroadcastBindItem();
            }

            if (isGetAll || App.Settings.Social.DouBanBroadcast.IsShare)
            {
                App.Settings.Social.DouBanBroadcast.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemDouBan"];
                items.Add(App.Settings.Social.DouBanBroadcast);
            }
        }

        /// <summary>
        /// 添加人人分享
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddRenrenShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.Renren == null)
            {
                App.Settings.Social.Renren = new RenrenBindItem();
            }

            if (isGetAll || App.Settings.Social.Renren.IsShare)
            {
                App.Settings.Social.Renren.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemRenren"];
                items.Add(App.Settings.Social.Renren);
            }
        }

        /// <summary>
        /// 添加腾讯微博分享源
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddTencentWeiboShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.TencentWeibo == null)
            {
                App.Settings.Social.TencentWeibo = new TencentBindItem();
            }

            if (isGetAll || App.Settings.Social.TencentWeibo.IsShare)
            {
                App.Settings.Social.TencentWeibo.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemTencentWeibo"];
                items.Add(App.Settings.Social.TencentWeibo);
            }
        }

        /// <summary>
        /// 添加Sina微博分享源
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddSinaWeiboShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.SinaWeibo == null)
            {
                App.Settings.Social.SinaWeibo = new SinaBindItem();
            }

            if (isGetAll || App.Settings.Social.SinaWeibo.IsShare)
            {
                App.Settings.Social.SinaWeibo.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemSinaWeibo"];
                items.Add(App.Settings.Social.SinaWeibo);
            }
        }

        /// <summary>
        /// 添加自有账户分享
        /// </summary>
        private void AddCydaLinShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            if (App.Settings.Social.CydaLin == null)
            {
                App.Settings.Social.CydaLin = new CydaLinBindItem();
            }

            if (isGetAll || App.Settings.Social.CydaLin.IsShare)
            {
                App.Settings.Social.CydaLin.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemCydaLin"];
                items.Add(App.Settings.Social.CydaLin);
            }
        }

        /// <summary>
        /// 添加花瓣分享
        /// </summary>
        /// <param name="isGetAll"></param>
        /// <param name="items"></param>
        private void AddHuaBanShareItem(bool isGetAll, ObservableCollection<ThirdPartyBindItem> items)
        {
            // Only adds the item when it already exists, unlike the other Add methods, which
            // create a missing item.
            if (App.Settings.Social.HuaBan != null)
            {
                if (isGetAll || App.Settings.Social.HuaBan.IsShare)
                {
                    App.Settings.Social.HuaBan.ImageUrl = (string)Application.Current.Resources["CherryImageShareItemHuaban"];
                    items.Add(App.Settings.Social.HuaBan);
                }
            }
        }

        /// <summary>
        /// 让用户分享
        /// </summary>
        /// <param name="shareItem">可供分享的Item</param>
        public void LetUsShare(ThirdPartyBindItem shareItem)
        {
            // Stored so that EditableShare and the direct share methods know which target was
            // tapped.
            CurrentBindItem = shareItem;
            // A bound account goes straight to sharing. Otherwise the user is sent to the page
            // that binds that account.
            if (App.Settings.IsThirdPartyBind(CurrentBindItem.AccountType))
            {
                DoShare(CurrentBindItem);
            }
            else
            {
                // When GetBindUrl returns null or an empty string, nothing happens and the tap is
                // ignored.
                string url = App.Settings.GetBindUrl(CurrentBindItem.AccountType);

                // The URL is treated as relative to the app's page tree.
                if (!string.IsNullOrEmpty(url))
                {
                    base.NavigationService.Navigate(new Uri(url, UriKind.Relative));
                }
            }
        }

        /// <summary>
        ///  分享
        /// </summary>
        private void DoShare(ThirdPartyBindItem share)
        {
            // Account types with no case here, such as the None type of the "更多" tile, are
            // ignored.
            switch (share.AccountType)
            {
                // These social targets need text and an optional picture that the user can edit,
                // so they go to the editing page. The share is then sent later by EditableShare.
                case ThirdPartyBindType.SinaWeibo:
                case ThirdPartyBindType.TencentWeibo:
                case ThirdPartyBindType.CydaLin:
                case ThirdPartyBindType.RenRen:
                case ThirdPartyBindType.HuaBan:
                case ThirdPartyBindType.DouBanBroadcast:
                    // CurrentBindItem stays set across the navigation, and the editing page reads
                    // it from this same view model.
                    base.NavigationService.Navigate(new Uri("/SocialSharePage.xaml",
                        UriKind.Relative));
                    break;
                case ThirdPartyBindType.YouDaoNote:
                    YouDaoNoteShare();
                    break;
                case ThirdPartyBindType.Evernote:
                    EvernoteShare(true);
                    break;
                case ThirdPartyBindType.YinXiang:
                    EvernoteShare(false);
                    break;
                case ThirdPartyBindType.Email:
                    EmailShare();
                    break;
                case ThirdPartyBindType.Instapaper:
                    InstapaperShare();
                    break;
                case ThirdPartyBindType.Pocket:
                    PocketShare();
                    break;
            }
        }

        /// <summary>
        /// 分享完成回调
        /// </summary>
        private void ShareComplate(bool result)
        {
            // Broadcasts the result under the token "shareComplate" to whatever registered for it.
            // The direct note, read-later and email shares never call this method.
            Messenger.Default.Send<bool>(result, "shareComplate");
        }

        /// <summary>
        /// 分享 可编辑的
        /// </summary>
        public void EditableShare()
        {
            // Reports failure when no target was chosen, for example if this method is called
            // before LetUsShare.
            if (this.CurrentBindItem == null)
            {
                ShareComplate(false);
                return;
            }
            // Reports failure right away when the text is empty or longer than 140 characters.
            // IsShareContentOK also shows a toast in that case.
            if (!IsShareContentOK())
            {
                ShareComplate(false);
                return;
            }

            // Types outside these six cases do nothing and send no completion message.
            switch (CurrentBindItem.AccountType)
            {
                case ThirdPartyBindType.SinaWeibo:
                    SinaWeiboShare();
                    break;
                case ThirdPartyBindType.TencentWeibo:
                    TencentWeiboShare();
                    break;
                case ThirdPartyBindType.CydaLin:
                    CydaLinShare();
                    break;
                case ThirdPartyBindType.RenRen:
                    RenRenShare();
                    break;
                case ThirdPartyBindType.HuaBan:
                    HuaBanShare();
                    break;
                case ThirdPartyBindType.DouBanBroadcast:
                    DouBanBroadcastShare();
                    break;
            }
        }

        /// <summary>
        /// The times argument counts token refreshes. The first call uses 0, and the retry after a
        /// refresh uses 1, so the method tries at most twice.
        /// </summary>
        private void HuaBanShare(int times = 0)
        {
            // Checked again because the retry call comes in from the refresh callback and does not
            // go through EditableShare.
            if (!this.IsShareContentOK())
            {
                return;
            }

            // Cast with as; the switch in EditableShare only calls this method for the HuaBan
            // account type.
            var bindItem = CurrentBindItem as HuaBanBindItem;

            var oauth = new HuaBanAuthorize();
            // The picture URL is passed whether or not IsShareImage is set.
            oauth.Share(bindItem.AccessToken,
                        bindItem.TokenType,
                        this.ShareContent,
                        this.ShareImageUrl,
                        errorStatus =>
                        {
                            // Each branch of this callback sends the completion message, except
                            // the branch that starts a token refresh.
                            if (errorStatus == ErrorStatus.Success)
                            {
                                ShareComplate(true);
                                ToastPrompt.Show("分享成功", () =>
                                {
                                    // Goes back only if the user is still on the share page when
                                    // the success toast closes.
                                    if (ThemeHelper.GetCurrentPageSource().Contains("SocialSharePage.xaml"))
                                    {
                                        base.NavigationService.GoBack();
                                    }
                                }
                                );
                            }
                            else if (errorStatus == ErrorStatus.Expired)
                            {
                                // An expired result on the retry (times == 1) ends the share. The
                                // token is not refreshed a second time.
                                if (times == 1)
                                {
                                    ShareComplate(false);//过期两次还过期则分享失败
                                }
                                else
                                {
                                    // Uses the stored refresh token to get a new access token,
                                    // then retries the share once.
                                    oauth.GetNewToken(bindItem.RefreshToken, (status, token) =>
                                        {
                                            if (status == ErrorStatus.Success)
                                            {
                                                // Saves the new tokens into the settings.
                                                App.Settings.InitializeSocial(ThirdPartyBindType.HuaBan,
                                                                        token.Access_Token,
                                                                        token.RefreshToken,
                                                                        token.TokenType);
                                                // Points CurrentBindItem at the refreshed settings
                                                // object before the retry, because the retry reads
                                                // its token from CurrentBindItem.
                                                CurrentBindItem = App.Settings.Social.HuaBan;
                                                // The retry passes 1, so a second expiry stops at
                                                // the branch above.
                                                HuaBanShare(1);
                                            }
                                            else //过期分享失败 应该是RefreshToken过期
                                            {
                                                // When the refresh itself fails, the share fails and
                                                // the old binding is cleared, so the next tap goes
                                                // to the bind page.
                                                ShareComplate(false);
                                                ToastPrompt.Show("分享失败,请重新绑定帐号");
                                                //清除绑定信息
                                                bindItem.ClearBind();
                                            }
                                        });
                                }
                            }
                            else if (errorStatus == ErrorStatus.NoNetwork)
                            {
                                // No-network and other errors end the share without clearing the
                                // binding.
                                ShareComplate(false);
                                ToastPrompt.Show("分享失败,请检查网络设置");
                            }
                            else if (errorStatus == ErrorStatus.Others)
                            {
                                ShareComplate(false);
                                ToastPrompt.Show("分享失败,请稍后再试");
                            }
                        });
        }

        /// <summary>
        /// 微博分享
        /// </summary>
        private void SinaWeiboShare()
        {
            // Sina and Tencent work the same way: they read the section ID and type stored on the
            // bind item and pass the item on, so an expired result can clear it.
            var bindItem = CurrentBindItem as SinaBindItem;

            string sectionID = bindItem.SectionID;
            string sectionType = bindItem.SectionType;

            // The bind item is passed so that SocialShare can clear it if the token has expired.
            SocialShare(sectionID, sectionType, bindItem);
        }

        /// <summary>
        /// 腾讯微博分享
        /// </summary>
        private void TencentWeiboShare()
        {
            var bindItem = CurrentBindItem as TencentBindItem;

            string sectionID = bindItem.SectionID;
            string sectionType = bindItem.SectionType;

            SocialShare(sectionID, sectionType, bindItem);
        }

        /// <summary>
        /// 自有账户分享
        /// </summary>
        private void CydaLinShare()
        {
            // The app's own account takes its section from the logged-in account settings, not
            // from a bind item.
            string sectionID = App.Settings.Account.SectionID;
            string sectionType = App.Settings.Account.SectionType;

            // No bind item is passed, so an expired result shows the toast but clears nothing.
            SocialShare(sectionID, sectionType);
        }

        /// <summary>
        /// 人人分享
        /// </summary>
        private void RenRenShare()
        {
            var bindItem = CurrentBindItem as RenrenBindItem;

            string sectionID = bindItem.SectionID;
            string sectionType = bindItem.SectionType;

            SocialShare(sectionID, sectionType, bindItem);
        }

        /// <summary>
        /// 社交服务分享
        /// </summary>
        private void SocialShare(string sectionID, string sectionType, ThirdPartyBindItem bindItem = null)
        {
            // The text is URL-encoded here, before it goes into the request bundle.
            string status = HttpUtility.UrlEncode(this.ShareContent);
            // Sends an empty string instead of a picture when the user removed the image or the
            // status has none.
            string picurl = this.IsShareImage ? this.ShareImageUrl : string.Empty; //图片，可选
            // All the social services served by this method are reached through the same task. The
            // target is told apart only by the section ID and type.
            var task = new SocialShareHttpTask(new SocialShareBundle
                {
                    SectionID = sectionID,
                    SectionType = sectionType,
                    Status = status,
                    PicUrl = picurl
                });
            // Completed handles the Success, Others and Expired results from the service. Faulted
            // is handled separately below.
            task.Completed += (obj, args) =>
                {
                    // Any other result value matches none of these branches, so no message is
                    // sent.
                    if (args.Result == XGErrorStatus.Others)
                    {
                        ShareComplate(false);
                        ToastPrompt.Show("分享失败,请稍后再试");
                    }
                    else if (args.Result == XGErrorStatus.Success)
                    {
                        ShareComplate(true);

                        ToastPrompt.Show("分享成功", () =>
                        {
                            if (ThemeHelper.GetCurrentPageSource().Contains("SocialSharePage.xaml"))
                            {
                                base.NavigationService.GoBack();
                            }
                        }
                        );
                    }
                    else if (args.Result == XGErrorStatus.Expired)
                    {
                        // An expired token means the binding can no longer be used, so it is
                        // cleared and the user has to bind again.
                        ShareComplate(false);
                        ToastPrompt.Show("分享失败,请重新绑定帐号");
                        // The bind item is null when the share came from CydaLinShare, which
                        // passes no bind item.
                        if (bindItem != null)
                        {
                            bindItem.ClearBind(); //清除绑定信息
                        }
                    }
                };
            // A faulted task is reported as a network problem, whatever the cause.
            task.Faulted += (sender, e) =>
                {
                    ShareComplate(false);
                    ToastPrompt.Show("分享失败,请检查网络设置");
                };
            // Both handlers are attached before the task is executed.
            task.Execute();
        }

        /// <summary>
        /// 豆瓣广播分享
        /// </summary>
        private void DouBanBroadcastShare()
        {
            // Encoded and filtered the same way as in SocialShare. This service gets its own task
            // and sends the access token instead of section details.
            string status = HttpUtility.UrlEncode(this.ShareContent);
            string picurl = this.IsShareImage ? this.ShareImageUrl : string.Empty; //图片，可选
            // The item must be a DouBan broadcast bind item; EditableShare only calls this method
            // for that account type.
            var bindItem = CurrentBindItem as DouBanBroadcastBindItem;

            var task = new ShareDouBanBroadcastHttpTask(new ShareDouBanBroadcastBundle()
                {
                    Status = status,
                    Picurl = picurl,
                    Secret = bindItem.AccessToken
                });

            // The results are handled the same way as in SocialShare, including going back from
            // the share page on success.
            task.Completed += (sender, e) =>
                {
                    if (e.Result == XGErrorStatus.Success)
                    {
                        ShareComplate(true);

                        ToastPrompt.Show("分享成功", () =>
                        {
                            if (ThemeHelper.GetCurrentPageSource().Contains("SocialSharePage.xaml"))
                            {
                                base.NavigationService.GoBack();
                            }
                        }
                        );
                    }
                    else if (e.Result == XGErrorStatus.Others)
                    {
                        ShareComplate(false);
                        ToastPrompt.Show("分享失败,请稍后再试");
                    }
                    else if (e.Result == XGErrorStatus.Expired)
                    {
                        ShareComplate(false);
                        ToastPrompt.Show("分享失败,请重新绑定帐号");
                        // Here the bind item is always present, so an expired result clears it
                        // without a null check.
                        bindItem.ClearBind(); //清除绑定信息
                    }
                };

            // As in SocialShare, a faulted task is reported as a network problem.
            task.Faulted += (sender, e) =>
                {
                    ShareComplate(false);
                    ToastPrompt.Show("分享失败,请检查网络设置");
                };
            task.Execute();
        }

        /// <summary>
        /// 校验编辑分析内容
        /// </summary>
        /// <returns></returns>
        private bool IsShareContentOK()
        {
            // An empty or null text fails with a toast. This also covers the case where
            // ShareContent was never set.
            if (string.IsNullOrEmpty(ShareContent))
            {
                ToastPrompt.Show("分享内容不为空");
                return false;
            }
            // Counts string length in characters, so exactly 140 passes and 141 fails.
            if (ShareContent.Length > 140)
            {
                ToastPrompt.Show("您分享的内容过长,请删除后再分享");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 初始化分享状态
        /// </summary>
        public void InitializeShareState(string shareImage, string showImage)
        {
            // Must run before InitializeEditableContent for photo shares, because that method
            // reads both values.
            ShareImageUrl = shareImage;
            // For photo shares this is an isolated storage path, which is checked before falling
            // back to the share URL.
            ShowImageUrl = showImage;
        }

        /// <summary>
        /// 初始化可编辑类型的属性
        /// </summary>
        public void InitializeEditableContent()
        {
            //获取分享的内容
            ShareContent = CommonUtils.GetShareContent(CurrentShareType, App.Session.CurrentStatus);

            // Status shares can have a picture but do not need one. Photo shares always include
            // the picture.
            if (CurrentShareType == ShareSourceType.StatusArticle || CurrentShareType == ShareSourceType.StatusNoArticle)
            {
                // The user may remove the picture from a status share.
                IsMustShareImage = false;
                // Reads App.Session.CurrentStatus, which must already be set for status shares.
                if (!string.IsNullOrEmpty(App.Session.CurrentStatus.ImageUrl))
                {
                    IsShareImage = true;
                    // This replaces any URL that InitializeShareState set, so the status image is
                    // what gets posted.
                    ShareImageUrl = App.Session.CurrentStatus.ImageUrl;

                    // The preview is downloaded on its own, so the text appears before the image
                    // loads.
                    ImageTask imageTask = new ImageTask();
                    // Passes the status image URL and 300 to ImageHelper.GetTarget, and the result
                    // is used as the download URL for the preview.
                    imageTask.DownLoadUrl = ImageHelper.GetTarget(App.Session.CurrentStatus.ImageUrl, 300);
                    // The handler sets ShowBitmapImage when the download completes; the image is
                    // not there when this method returns.
                    imageTask.Complated +=
                        (sender, e) =>
                        {
                            ShowBitmapImage = e.DLoadSource;
                        };
                    // Starts the preview download.
                    ImageDLoader.DownLoad(imageTask);
                }
                else
                {
                    // Without a status image, the picture is off and an empty BitmapImage replaces
                    // any earlier preview.
                    IsShareImage = false;
                    ShareImageUrl = string.Empty;
                    // An empty image is assigned instead of null.
                    ShowBitmapImage = new BitmapImage();
                }
            }
            else
            {
                // Photo shares always send the picture.
                IsMustShareImage = true;
                IsShareImage = true;

                // The store is disposed when this block ends.
                using (IsolatedStorageFile storageFile = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // A local copy at ShowImageUrl is shown when it exists. Otherwise the remote
                    // share URL is loaded.
                    if (storageFile.FileExists(ShowImageUrl))
                    {
                        // The stream is opened read-only for the bitmap.
                        IsolatedStorageFileStream fileStream = storageFile.OpenFile(ShowImageUrl, FileMode.Open, FileAccess.Read);
                        ShowBitmapImage = new BitmapImage();
                        ShowBitmapImage.SetSource(fileStream);
                    }
                    else
                    {
                        // new Uri(string) needs an absolute URI, so this branch requires
                        // ShareImageUrl to be a full address.
                        ShowBitmapImage = new BitmapImage(new Uri(ShareImageUrl));
                    }
                }
            }
        }

        /// <summary>
        /// 离开回收图片资源
        /// </summary>
        public void EditableShareReset()
        {
            // Drops the preview and both URLs when the editing page closes, so the next share
            // starts without an old image.
            ShowBitmapImage = null;
            ShowImageUrl = null;
            ShareImageUrl = null;
        }

        /// <summary>
        /// Email分享
        /// </summary>
        private void EmailShare()
        {
            // Stops quietly for an article share that has no body text. HasFullContent shows the
            // toast itself.
            if (!HasFullContent())
            {
                return;
            }

            // Reads the address stored on the Email bind item.
            string email = (CurrentBindItem as EmailBindItem).EmailAddress;

            // The share type and current status are passed on.
            CommonUtils.SendEmail(CurrentShareType, App.Session.CurrentStatus, email);
        }

        /// <summary>
        /// 有道云笔记分享
        /// </summary>
        private void YouDaoNoteShare()
        {
            if (!HasFullContent())
            {
                return;
            }

            // Photo shares are skipped without a message.
            if (CurrentShareType == ShareSourceType.PhotoArticle || CurrentShareType == ShareSourceType.PhotoNoArticle)
            {
                return;
            }

            // The note is sent with the stored access token.
            var bindItem = CurrentBindItem as YouDaoNoteBindItem;
            var bundle = new ShareYouDaoNoteBundle()
            {
                Secret = bindItem.AccessToken
            };

            // An article share sends the linked article's title, body and original URL. Any other
            // share sends a title and text built from the status, with no URL.
            if (CurrentShareType == ShareSourceType.StatusArticle)
            {
                bundle.Title = App.Session.CurrentStatus.LinkContent.Title;
                bundle.Content = App.Session.CurrentStatus.LinkContent.Content;
                bundle.Url = App.Session.CurrentStatus.LinkContent.OriginalUrl;
            }
            else
            {
                // These CommonUtils helpers build the title and content of a note for a status
                // without an article. The Evernote share uses them the same way.
                bundle.Title = CommonUtils.GetStatusTitle(App.Session.CurrentStatus);
                bundle.Content = CommonUtils.GetNoArticleShareContent(App.Session.CurrentStatus,false);
            }

            // This is a direct share from the grid, so it sends no completion message.
            var task = new ShareYouDaoNoteHttpTask(bundle);
            task.Completed += ((sender, e) =>
                {
                    // Stays empty if the result is none of the three handled values, and the toast
                    // is then shown with empty text.
                    var info = string.Empty;
                    if (e.Result == XGErrorStatus.Success)
                    {
                        info = "分享成功";
                    }
                    else if (e.Result == XGErrorStatus.Expired)//Token过期的话清除绑定信息
                    {
                        info = "分享失败，请重新绑定帐号";
                        //清除绑定信息
                        bindItem.ClearBind();
                    }
                    else if (e.Result == XGErrorStatus.Others)
                    {
                        info = "分享失败，请稍后再试";
                    }
                    ToastPrompt.Show(info);
                });

            // A faulted task is reported as a network problem.
            task.Faulted += (sender, e) =>
                {
                    ToastPrompt.Show("分享失败，请检查网络设置");
                };
            task.Execute();
        }

        /// <summary>
        /// Evernote分享
        /// </summary>
        /// <param name="isGlobal">是否为Evernote国际版（否则为印象笔记）</param>
        private void EvernoteShare(bool isGlobal)
        {
            if (!HasFullContent())
            {
                return;
            }

            if (CurrentShareType == ShareSourceType.PhotoArticle || CurrentShareType == ShareSourceType.PhotoNoArticle)
            {
                return;//图片类型不分享
            }

            // The token comes from whichever bind item type matches the isGlobal flag passed by
            // DoShare: true for the Evernote item, false for the YinXiang item.
            string accessToken = string.Empty;
            // DoShare passes true for the Evernote type and false for YinXiang, so the cast
            // matches CurrentBindItem.
            if (isGlobal)
            {
                accessToken = (CurrentBindItem as EvernoteBindItem).AccessToken;
            }
            else
            {
                accessToken = (CurrentBindItem as YinXiangBindItem).AccessToken;
            }

            // IsGlobal goes into the bundle together with the token, so the task can tell the two
            // services apart.
            var bundle = new ShareEvernoteBundle()
            {
                Secret = accessToken,
                IsGlobal = isGlobal
            };
            // The note is filled the same way as in YouDaoNoteShare: article fields for article
            // shares, and helpers built from the status otherwise.
            if (CurrentShareType == ShareSourceType.StatusArticle)
            {
                bundle.Title = App.Session.CurrentStatus.LinkContent.Title;
                bundle.Content = App.Session.CurrentStatus.LinkContent.Content;
                bundle.Url = App.Session.CurrentStatus.LinkContent.OriginalUrl;
            }
            else
            {
                bundle.Title = CommonUtils.GetStatusTitle(App.Session.CurrentStatus);
                bundle.Content = CommonUtils.GetNoArticleShareContent(App.Session.CurrentStatus, false);
            }

            var task = new ShareEvernoteHttpTask(bundle);
            task.Completed += ((sender, e) =>
            {
                var info = string.Empty;
                if (e.Result == XGErrorStatus.Success)
                {
                    info = "分享成功";
                }
                else if (e.Result == XGErrorStatus.Expired)//Token过期的话清除绑定信息
                {
                    info = "分享失败，请重新绑定帐号";
                    // Clears CurrentBindItem through its field, not through a local copy. A later
                    // tap that changes CurrentBindItem before this callback runs would clear that
                    // other item instead.
                    CurrentBindItem.ClearBind();
                }
                else if (e.Result == XGErrorStatus.Others)
                {
                    info = "分享失败，请稍后再试";
                }
                ToastPrompt.Show(info);
            });

            task.Faulted += (sender, e) =>
            {
                ToastPrompt.Show("分享失败，请检查网络设置");
            };
            task.Execute();
        }

        /// <summary>
        /// Only article shares are checked. Every other share type passes, even without link
        /// content.
        /// </summary>
        private bool HasFullContent()
        {
            // An article share fails the check when there is no link content or its body is empty.
            if (CurrentShareType == ShareSourceType.StatusArticle)
            {
                if (App.Session.CurrentStatus.LinkContent == null || string.IsNullOrEmpty(App.Session.CurrentStatus.LinkContent.Content))
                {
                    ToastPrompt.Show("无分享正文");
                    return false;
                }
            }
            // Non-article shares reach this line without any content checks.
            return true;
        }

        /// <summary>
        /// InstaPaper分享
        /// </summary>
        private void InstapaperShare()
        {
            // Only shares that CommonUtils.IsArticleType accepts for the status link content go
            // on. Others are dropped without a toast, so the original article URL is present
            // below.
            if (!CommonUtils.IsArticleType(App.Session.CurrentStatus.LinkContent))
            {
                return;
            }

            // The busy indicator started here is stopped only inside the callback.
            GlobalIndicator.Instance.StartBusy(isShowPercent:true);

            var oauth = new InstapaperAuthorize();

            var bindItem = CurrentBindItem as InstapaperBindItem;
            //使用文章原始链接作为分享Url
            string shareUrl = App.Session.CurrentStatus.LinkContent.OriginalUrl;
            //使用文章标题
            string title = App.Session.CurrentStatus.LinkContent.Title;
            //尽量不要分享正文，InstaPaper提示说最好不要超过8000字符;
            //传入状态内容作为Description
            string description = App.Session.CurrentStatus.Content + "...";

            // The stored user name and password are sent with the article URL, title and
            // description.
            oauth.Share(bindItem.UserName, bindItem.Pwd, shareUrl, title, description, status =>
                {
                                        // The busy indicator is stopped before the result is
                                        // shown, for every status.
                                        GlobalIndicator.Instance.StopBusy();
                    var info = string.Empty;
                    if (status == ErrorStatus.Success)
                    {
                        info = "分享成功";
                    }
                    else if (status == ErrorStatus.Expired)
                    {
                        info = "分享失败，请重新绑定帐号";
                        bindItem.ClearBind();//清除绑定信息
                    }
                    else if (status == ErrorStatus.Others)
                    {
                        info = "分享失败，请稍后再试";
                    }
                    else if (status == ErrorStatus.NoNetwork)
                    {
                        info = "分享失败,请检查网络设置";
                    }
                    ToastPrompt.Show(info);
                });
        }

        /// <summary>
        /// Pocket分享
        /// </summary>
        private void PocketShare()
        {
            // Same guard as Instapaper: only article links can be saved, and other shares are
            // dropped without a message.
            if (!CommonUtils.IsArticleType(App.Session.CurrentStatus.LinkContent))
            {
                return;
            }

            // The busy indicator is stopped in the callback, just as in InstapaperShare.
            GlobalIndicator.Instance.StartBusy(isShowPercent: true);

            var oauth = new PocketAuthorize();

            var bindItem = CurrentBindItem as PocketBindItem;
            //与Instapaper一样使用文章原始链接作为分享Url
            string shareUrl = App.Session.CurrentStatus.LinkContent.OriginalUrl;

            // Only the article URL is sent, with no title or description.
            oauth.Share(bindItem.UserName, bindItem.Pwd, shareUrl, status =>
            {
                                    // The indicator is stopped first, for every status, so a
                                    // failed share does not leave it spinning.
                                    GlobalIndicator.Instance.StopBusy();
                var info = string.Empty;
                if (status == ErrorStatus.Success)
                {
                    info = "分享成功";
                }
                else if (status == ErrorStatus.Expired)
                {
                    info = "分享失败，请重新绑定帐号";
                    bindItem.ClearBind();//清除绑定信息
                }
                else if (status == ErrorStatus.NoNetwork)
                {
                    info = "分享失败,请检查网络设置";
                }
                else if (status == ErrorStatus.Others)
                {
                    info = "分享失败，请稍后再试";
                }
                ToastPrompt.Show(info);
            });
        }

        #endregion


        #endregion
    }

    

}
