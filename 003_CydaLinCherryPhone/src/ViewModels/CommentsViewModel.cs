/*
 * Loads, pages and posts comments for the status held in App.Session.CurrentStatus and exposes
 * them through ShowComments for binding. Before any request, InitializeIdAndTypeOfLoadComment or
 * InitializeIdAndTypeOfSubmitComment maps the type of App.Session.CurrentSection either to the
 * section id and type the server is asked with, or to a failure state. That failure state becomes
 * a toast or a login prompt. RefreshComment replaces the list from the first page and stores
 * nextIndex; LoadMoreComment sends that nextIndex to append the following page, so it has
 * something to fetch only after a refresh or an earlier page returned one. The isLoadingComments
 * and isSubmittingComment flags make repeat calls return at once while a request runs, and each
 * exit path clears them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Messages;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Phone.Core;
using System.Windows.Threading;
using CydaLin.Cherry.Controls;
using CydaLin.Cherry.Service.Caching;
using System.Windows.Resources;

namespace CydaLin.Cherry.Phone.ViewModels
{
    /// <summary>
    /// Both loading paths share one busy flag, so a refresh and a load-more never run at the same
    /// time; a call made while one is running is dropped, not queued.
    /// </summary>
    public class CommentsViewModel : ViewModelBase<CommentsViewModel>
    {
        //每次加载评论数量
        public const int LOAD_COMMENT_COUNT = 10;

        #region 属性

        //显示的评论
        private ObservableCollection<Comment> showComments;
        /// <summary>
        /// Each refresh assigns a new collection instead of clearing the old one, so bindings get a
        /// PropertyChanged; when the list is not empty, its first item is a placeholder Comment
        /// with IsRefresh set.
        /// </summary>
        public ObservableCollection<Comment> ShowComments
        {
            get { return showComments; }
            set { if (showComments != value) { showComments = value; OnPropertyChanged(m => m.ShowComments); } }
        }

        //下一次评论开始的位置
        private string nextIndex;

        private string pageTitle;
        public string PageTitle
        {
            get { return pageTitle; }
            set { if (pageTitle != value) { pageTitle = value; OnPropertyChanged(m => m.PageTitle); } }
        }

        /// <summary>
        /// Set before a fetch starts and cleared on each early return and in the Completed, Faulted
        /// and Canceled handlers; if it stayed true, every later refresh and load-more would return
        /// at once.
        /// </summary>
        private bool isLoadingComments;

        /// <summary>
        /// Guards SubmitComment against double posts; cleared on empty content, on a failed section
        /// check, and in the Completed and Faulted handlers of the send task.
        /// </summary>
        private bool isSubmittingComment;

        #endregion

        #region 刷新数据命令

        private DelegateCommand refreshCommand;
        public DelegateCommand RefreshCommand
        {
            get
            {
                // Created once and cached; each execution runs RefreshComment, which applies its
                // own null and busy checks.
                return refreshCommand ?? (refreshCommand = new DelegateCommand(() => { RefreshComment(); }));
            }
        }

        #endregion

        #region 加载更多数据命令

        private DelegateCommand loadMoreCommand;
        public DelegateCommand LoadMoreCommand
        {
            get { return loadMoreCommand = new DelegateCommand(() => { LoadMoreComment(); }); }
        }

        #endregion



        #region 构造函数
        public CommentsViewModel(INavigationService nav)
            : base(nav)
        {

        }
        #endregion

        #region 加载评论前的准备
        //初始化评论所对应的频道信息
        private LoadCommentState InitializeIdAndTypeOfLoadComment(ref string sectionId, ref string sectionType)
        {
            // Callers pass empty strings, and only the branches with a known section write them,
            // so the final else returns Success with id and type left exactly as passed in.
            LoadCommentState retState = LoadCommentState.Success;
            //如果是最新动态 图片模式 图片详情的话，则返回不支持
            if (App.Session.CurrentSection.SectionType.StartsWith(((int)SectionType.DynamicSections).ToString()) ||
              App.Session.CurrentSection.SectionType.StartsWith(((int)SectionType.ImageSections).ToString()))
            {
                // The StartsWith checks run first, so any section type whose text begins with the
                // number of DynamicSections or ImageSections is rejected before the exact
                // comparisons below.
                retState = LoadCommentState.NotSupport;
            }
            //如果是按频道或者图片详情，则直接返回
            else if (App.Session.CurrentSection.SectionType == ((int)PagingType.ChannelPaging).ToString() ||
                     App.Session.CurrentSection.SectionType == ((int)SectionType.ImageDetail).ToString() ||
                     App.Session.CurrentSection.SectionType == ((int)PagingType.MyCollection).ToString() ||
                     App.Session.CurrentSection.SectionType == ((int)PagingType.AtMe).ToString())
            {
                // For channel, image detail, MyCollection and AtMe pages, the current section
                // itself identifies where the comments are.
                sectionId = App.Session.CurrentSection.SectionID;
                sectionType = App.Session.CurrentSection.SectionType;
                retState = LoadCommentState.Success;
            }
            //按新浪微博
            else if (App.Session.CurrentSection.SectionType == ((int)SectionType.SinaWeibo).ToString())
            {
                // For weibo sections the id and type come from the bound account in
                // App.Settings.Social, not from the session; without a binding the caller shows a
                // prompt to bind.
                if (App.Settings.IsThirdPartyBind(ThirdPartyBindType.SinaWeibo))
                {
                    sectionId = App.Settings.Social.SinaWeibo.SectionID;
                    sectionType = App.Settings.Social.SinaWeibo.SectionType;
                    retState = LoadCommentState.Success;
                }
                else
                {
                    retState = LoadCommentState.NotBindSina;
                }
            }
            //按腾讯微博
            else if (App.Session.CurrentSection.SectionType == ((int)SectionType.TecentWeibo).ToString())
            {
                if (App.Settings.IsThirdPartyBind(ThirdPartyBindType.TencentWeibo))
                {
                    sectionId = App.Settings.Social.TencentWeibo.SectionID;
                    sectionType = App.Settings.Social.TencentWeibo.SectionType;
                    retState = LoadCommentState.Success;
                }
                else
                {
                    retState = LoadCommentState.NotBindTencent;
                }
            }
            else
            {
                retState = LoadCommentState.Success;
            }
            return retState;
        }
        #endregion

        #region 提交评论前的初始化

        private SubmitCommentState InitializeIdAndTypeOfSubmitComment(ref string sectionId, ref string sectionType)
        {
            // Differs from the load mapping in two ways: ImageDetail is rejected here although its
            // comments can be loaded, and an unmatched section type falls back to the logged-on
            // account or NotLogin instead of plain Success.
            SubmitCommentState retState = SubmitCommentState.Success;

            //如果是最新动态 图片模式 图片详情的话，则返回不支持
            if (App.Session.CurrentSection.SectionType.StartsWith(((int)SectionType.DynamicSections).ToString()) ||
              App.Session.CurrentSection.SectionType.StartsWith(((int)SectionType.ImageSections).ToString()) ||
              App.Session.CurrentSection.SectionType == ((int)SectionType.ImageDetail).ToString())
            {
                retState = SubmitCommentState.NotSupport;
            }
            //如果是按频道，直接返回
            else if (App.Session.CurrentSection.SectionType == ((int)PagingType.ChannelPaging).ToString() ||
                      App.Session.CurrentSection.SectionType == ((int)PagingType.MyCollection).ToString() ||
                      App.Session.CurrentSection.SectionType == ((int)PagingType.AtMe).ToString())
            {
                sectionId = App.Session.CurrentSection.SectionID;
                sectionType = App.Session.CurrentSection.SectionType;
            }
            //按新浪微博
            else if (App.Session.CurrentSection.SectionType == ((int)SectionType.SinaWeibo).ToString())
            {
                if (App.Settings.IsThirdPartyBind(ThirdPartyBindType.SinaWeibo))
                {
                    sectionId = App.Settings.Social.SinaWeibo.SectionID;
                    sectionType = App.Settings.Social.SinaWeibo.SectionType;
                }
                else
                {
                    retState = SubmitCommentState.NotBindSina;
                }
            }
            //按腾讯微博
            else if (App.Session.CurrentSection.SectionType == ((int)SectionType.TecentWeibo).ToString())
            {
                if (App.Settings.IsThirdPartyBind(ThirdPartyBindType.TencentWeibo))
                {
                    sectionId = App.Settings.Social.TencentWeibo.SectionID;
                    sectionType = App.Settings.Social.TencentWeibo.SectionType;
                }
                else
                {
                    retState = SubmitCommentState.NotBindTencent;
                }
            }
            //使用本应用帐号
            else if (App.Settings.IsLoggedOn)
            {
                // Any other section posts under the app account's own section id and type, but
                // only when logged on.
                sectionId = App.Settings.Account.SectionID;
                sectionType = App.Settings.Account.SectionType;
            }
            else
            {
                retState = SubmitCommentState.NotLogin;
            }


            return retState;
        }

        //图片详情和最新动态不支持提交评论
        #endregion

        #region 判断当前是否有评论
        //是否有评论
        private bool hasComment(Comments comments)
        {
            // Checks every level down to the list, so RefreshShowComment and AddMoreShowComment
            // can read comments.Data.List without null checks; an empty list counts as no
            // comments.
            if (comments == null || comments.Data == null || comments.Data.List == null || comments.Data.List.Count == 0)
                return false;
            return true;
        }
        #endregion

        #region 提交评论
        /// <summary>
        /// Posts content as a comment on App.Session.CurrentStatus; the outcome arrives later
        /// through the send task's events.
        /// </summary>
        public void SubmitComment(string content)
        {
            if (App.Session.CurrentSection == null)
                return;

            if (isSubmittingComment)
                return;
            // The flag is raised before the content check, so every early return below has to
            // clear it again.
            isSubmittingComment = true;

            if (String.IsNullOrEmpty(content))
            {
                ToastPrompt.Show("说点什么吧");
                isSubmittingComment = false;
                return;
            }

            string id = string.Empty;
            string type = string.Empty;
            // On any state other than Success, id and type may still be empty, so no request is
            // built from them.
            SubmitCommentState state = InitializeIdAndTypeOfSubmitComment(ref id, ref type);
            if (state != SubmitCommentState.Success)
            {
                switch (state)
                {
                    case SubmitCommentState.NotSupport:
                        ToastPrompt.Show("此频道暂时不支持评论");
                        break;
                    case SubmitCommentState.NotBindSina:
                        ToastPrompt.Show("请先绑定新浪微博帐号");
                        break;
                    case SubmitCommentState.NotBindTencent:
                        ToastPrompt.Show("请先绑定腾讯微博帐号");
                        break;
                    case SubmitCommentState.NotLogin:
                        // NotLogin is the only state that asks instead of toasting, and it
                        // navigates to the login page only on OK.
                        if (MessageBox.Show("登录后才能评论，是否登录？", "评论", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            NavigationService.Navigate(new Uri("/LoginPage.xaml", UriKind.Relative));
                        }
                        break;

                }
                isSubmittingComment = false;
                return;
            }

            // The content is URL-encoded before sending; section id and type come from the mapping
            // above and the status id from the session.
            SendCommentBundle sendCommentBundle = new SendCommentBundle
            {
                SectionID = id,
                SectionType = type,
                StatusID = App.Session.CurrentStatus.ID,
                Status = HttpUtility.UrlEncode(content)
            };

            SendCommentHttpTask sendCommentHttpTask = new SendCommentHttpTask(sendCommentBundle);
            sendCommentHttpTask.Completed += (sender, e) =>
            {
                // Cleared before the result is inspected, so every outcome, the error toasts
                // included, allows submitting again.
                isSubmittingComment = false;
                if (e.Result == Service.Models.XGErrorStatus.Success)
                {
                    ToastPrompt.Show("评论成功");
                    // On success, other listeners are told through the "SubmitCommentComplate"
                    // message, and the list is reloaded from the first page so the new comment can
                    // show.
                    Messenger.Default.Send<bool>(true, "SubmitCommentComplate");
                    RefreshComment();
                }
                else if (e.Result == Service.Models.XGErrorStatus.SendSameContent)
                {
                    ToastPrompt.Show("评论失败，已经发表过相同内容");
                }
                else if (e.Result == Service.Models.XGErrorStatus.Expired)
                {
                    ToastPrompt.Show("帐号过期，请重新绑定微博帐号");
                }
                else
                {
                    ToastPrompt.Show("评论失败，请稍后再试");
                }
            };
            sendCommentHttpTask.Faulted += (sender, e) =>
            {
                isSubmittingComment = false;
                ToastPrompt.Show("评论失败，请检查网络设置或稍后再试");
            };

            sendCommentHttpTask.Execute();
            // The statistics event is logged right after the request starts, before its outcome is
            // known.
            StatisticsContext.LogEvent(StatisticsContext.EventDetailsOnSubmitComments);
        }
        #endregion

        #region 重设
        //用于注销完成
        public void Reset()
        {
            // Setting null instead of an empty collection makes the next AddMoreShowComment
            // rebuild the list with its placeholder.
            ShowComments = null;
            PageTitle = "";
        }
        #endregion

        #region 初始化标题
        public void InitializeTitle()
        {
            // The title text comes from CommonUtils.GetStatusTitle for the current status.
            PageTitle = CommonUtils.GetStatusTitle(App.Session.CurrentStatus);
        }
        #endregion

        #region 刷新评论

        //刷新评论内容
        private void RefreshShowComment(Comments comments)
        {
            // The placeholder with IsRefresh = true always sits at index 0, so a page of 10
            // comments gives 11 items.
            ShowComments = new ObservableCollection<Service.Models.Comment>();
            ShowComments.Add(new Service.Models.Comment
            {
                IsRefresh = true,
            });
            foreach (var comment in comments.Data.List)
            {
                ShowComments.Add(comment);
            }

            //保存下一次索引
            nextIndex = comments.Data.NextIndex;
        }
        /// <summary>
        /// Reloads the first page: the request carries no Next value, and the result replaces both
        /// ShowComments and nextIndex.
        /// </summary>
        public void RefreshComment()
        {
            if (App.Session.CurrentSection == null)
                return;

            if (isLoadingComments)
                return;
            isLoadingComments = true;
            string id = string.Empty;
            string type = string.Empty;
            // id and type start empty and are filled by the mapping only when a known section
            // applies.
            LoadCommentState state = InitializeIdAndTypeOfLoadComment(ref id, ref type);

            if (state != LoadCommentState.Success)
            {
                if (state == LoadCommentState.NotSupport)
                {
                    ToastPrompt.Show("此频道暂时不支持评论");
                }
                else if (state == LoadCommentState.NotBindSina)
                {
                    ToastPrompt.Show("请先绑定新浪微博帐号");
                }
                else if (state == LoadCommentState.NotBindTencent)
                {
                    ToastPrompt.Show("请先绑定腾讯微博帐号");
                }
                isLoadingComments = false;
                return;
            }
            // Count asks the server for LOAD_COMMENT_COUNT, 10 comments, per page.
            GetCommentBundle commentBundle = new GetCommentBundle
            {
                SectionID = id,
                SectionType = type,
                StatusID = App.Session.CurrentStatus.ID,
                Count = LOAD_COMMENT_COUNT,
            };
            GetCommentHttpTask commentTask = new GetCommentHttpTask(commentBundle);

            commentTask.Completed += (sender, e) =>
            {
                if (hasComment(e.Result))
                {
                    RefreshShowComment(e.Result);
                }
                else
                {
                    // An empty result leaves an empty list with no placeholder and clears
                    // nextIndex, so a following LoadMoreComment stops at its "no more" toast
                    // instead of sending a request.
                    ShowComments = new ObservableCollection<Comment>();
                    nextIndex = string.Empty;
                    ToastPrompt.Show("当前还没有评论");
                }
                isLoadingComments = false;
            };

            commentTask.Faulted += (sender, e) =>
            {
                ToastPrompt.Show("加载失败，请检查网络设置或稍后再试");

                isLoadingComments = false;
            };
            // Cancellation only clears the flag; the current list is kept and no toast is shown.
            commentTask.Canceled += (sender, e) =>
            {
                isLoadingComments = false;
            };

            commentTask.Execute();


        }
        #endregion

        #region 加载更多

        //追加评论内容
        private void AddMoreShowComment(Comments comments)
        {
            // When nothing is shown yet, the placeholder is added first so appended pages have the
            // same layout as a refreshed list; after Reset, a page of 10 gives 11 items.
            if (ShowComments == null || ShowComments.Count == 0)
            {
                ShowComments = new ObservableCollection<Service.Models.Comment>();
                ShowComments.Add(new Service.Models.Comment
                {
                    IsRefresh = true,
                });
            }
            // Items go after the existing ones; the nextIndex saved afterwards replaces the one
            // just used.
            foreach (var comment in comments.Data.List)
            {
                ShowComments.Add(comment);
            }

            //保存下一次索引
            nextIndex = comments.Data.NextIndex;
        }

        /// <summary>
        /// Fetches the page after nextIndex and appends it; nextIndex is checked before the busy
        /// flag, so with no next position the toast shows even while a refresh is running.
        /// </summary>
        public void LoadMoreComment()
        {
            if (App.Session.CurrentSection == null)
                return;

            if (string.IsNullOrEmpty(nextIndex))
            {
                ToastPrompt.Show("没有更多评论");
                return;
            }
            if (isLoadingComments)
                return;
            isLoadingComments = true;

            string id = string.Empty;
            string type = string.Empty;
            LoadCommentState state = InitializeIdAndTypeOfLoadComment(ref id, ref type);

            if (state != LoadCommentState.Success)
            {
                if (state == LoadCommentState.NotSupport)
                {
                    ToastPrompt.Show("此频道暂时不支持评论");
                }
                else if (state == LoadCommentState.NotBindSina)
                {
                    ToastPrompt.Show("请先绑定新浪微博帐号");
                }
                else if (state == LoadCommentState.NotBindTencent)
                {
                    ToastPrompt.Show("请先绑定腾讯微博帐号");
                }
                isLoadingComments = false;
                return;
            }

            // Same request as in RefreshComment plus Next, which carries the position saved from
            // the previous page.
            GetCommentBundle commentBundle = new GetCommentBundle
            {
                SectionID = id,
                SectionType = type,
                StatusID = App.Session.CurrentStatus.ID,
                Count = LOAD_COMMENT_COUNT,
                Next = nextIndex
            };
            GetCommentHttpTask commentTask = new GetCommentHttpTask(commentBundle);
            commentTask.Completed += (sender, e) =>
            {
                // Cleared before handling, so loading is already allowed again when the append or
                // the toast runs.
                isLoadingComments = false;
                if (hasComment(e.Result))
                {
                    AddMoreShowComment(e.Result);
                }
                else
                {
                    // An empty page keeps the old nextIndex, so the next call asks for the same
                    // position again.
                    ToastPrompt.Show("没有更多评论");
                }
            };
            commentTask.Faulted += (sender, e) =>
            {
                ToastPrompt.Show("加载失败，请检查网络设置或稍后再试");
                isLoadingComments = false;
            };

            commentTask.Canceled += (sender, e) =>
            {

                isLoadingComments = false;
            };
            commentTask.Execute();

        }
        #endregion

    }
}
