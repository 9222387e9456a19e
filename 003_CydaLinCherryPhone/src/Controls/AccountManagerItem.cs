/*
 * Shows one account-binding row: an avatar or service icon, a title and a coloured bind-state
 * hint, with a long-press unbind menu for bound third-party accounts. The base class calls BuildUI
 * once when Data is first set, then UpdateData on each new value; UpdateData decides isBinded and
 * fills the texts. The Loaded handler reads isBinded to attach or detach the context menu. The
 * unbind handler resets the row, re-applies the matching social section through UserSectionHelper
 * and then clears the binding. The app's own account type differs throughout: it shows the
 * logged-in account's avatar and screen name, and unbinding logs out instead of calling ClearBind.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using FlurryWP8SDK.Models;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Controls;
using Microsoft.Phone.Tasks;
using System.Windows.Documents;
using Image = System.Windows.Controls.Image;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 账户管理控件
    /// </summary>
    public class AccountManagerItem : ObservableBaseControl<ThirdPartyBindItem>
    {
        #region Private Property

        /// <summary>
        /// Set by UpdateData and cleared by the unbind handler; the Loaded handler reads it to
        /// decide whether the long-press menu is attached.
        /// </summary>
        private bool isBinded;                               //是否绑定

        /// <summary>
        /// Built once in BuildUI and reused; SetupMenuCommand and ClearMenuCommand only attach it
        /// to Root or detach it.
        /// </summary>
        private ContextMenu contextMenu;
        private MenuItem menuItemUnBind;

        /// <summary>
        /// Frame for the account avatar, shown only for the app's own account type; imageBindItem
        /// takes its place for every other type.
        /// </summary>
        private Border borderImage;
        private Image imageAvatar;
        private Line line;

        private Grid Root;
        private Image imageBindItem;
        private TextBlock lblBindTitle;
        private TextBlock lblBindState;

        #endregion

        /// <summary>
        /// Menu wiring is done on Loaded and undone on Unloaded, so the Click handler is subscribed
        /// only while the row is in the visual tree.
        /// </summary>
        public AccountManagerItem()
        {
            Loaded += AccountManagerItem_Loaded;
            Unloaded += AccountManagerItem_Unloaded;
        }

        /// <summary>
        /// 构造视图：头像或绑定图标，标题和绑定状态，底部分隔线
        /// </summary>
        protected override void BuildUI()
        {
            // The 12-pixel bottom margin is the gap the separator line is pushed into by its own
            // -12 bottom margin.
            Root = new Grid()
            {
                Width = 432,
                Margin = new Thickness(0, 12, 0, 12)
            };
            Root.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            Root.ColumnDefinitions.Add(new ColumnDefinition());

            borderImage = new Border()
            {
                Width = 64,
                Height = 64,
                Margin = new Thickness(0, 0, 12, 0)
            };
            imageAvatar = new System.Windows.Controls.Image()
            {
                Width = 64,
                Height = 64
            };
            borderImage.Child = imageAvatar;
            // No column is set, so it shares column 0 with borderImage; UpdateData collapses one
            // of the two so only one fills the cell.
            imageBindItem = new System.Windows.Controls.Image()
            {
                Width = 64,
                Height = 64,
                Margin = new Thickness(0, 0, 12, 0)
            };

            StackPanel spText = new StackPanel()
            {
                VerticalAlignment = VerticalAlignment.Center
            };
            lblBindTitle = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherryExtraNormalFontSize"],
                Foreground = Application.Current.Resources["CherryMiddleBlackBrush"] as SolidColorBrush
            };
            lblBindState = new TextBlock()
            {
                FontSize = (double)Application.Current.Resources["CherrySmallFontSize"]
            };
            spText.Children.Add(lblBindTitle);
            spText.Children.Add(lblBindState);
            Grid.SetColumn(spText, 1);

            // Spans both columns and is made visible only for the app's own account type; X2
            // matches the row width of 432.
            line = new Line()
            {
                X1 = 0,
                X2 = 432,
                Stroke = Application.Current.Resources["CherryExtraLightGrayBrush"] as SolidColorBrush,
                StrokeThickness = 1,
                VerticalAlignment = VerticalAlignment.Bottom,
                Margin = new Thickness(0, 0, 0, -12)
            };
            Grid.SetColumnSpan(line, 2);

            Root.Children.Add(borderImage);
            Root.Children.Add(imageBindItem);
            Root.Children.Add(spText);
            Root.Children.Add(line);

            // The menu is created here but attached to Root only later, by SetupMenuCommand.
            InitialzieContextMenu();
            Content = Root;
        }

        ~AccountManagerItem()
        {
        }

        #region Event

        private void AccountManagerItem_Unloaded(object sender, RoutedEventArgs e)
        {            
            ClearMenuCommand();
        }

        private void AccountManagerItem_Loaded(object sender, RoutedEventArgs e)
        {
            // Bookmark and CydaLin entries never get the long-press menu, even when bound;
            // they are changed by tapping, as their bind texts say.
            if (isBinded && (Data.AccountType != ThirdPartyBindType.Bookmark) && (Data.AccountType != ThirdPartyBindType.CydaLin))
            {
                // Each Loaded adds one Click subscription and the matching Unloaded removes it.
                SetupMenuCommand();
            }
            else
            {
                ClearMenuCommand();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// 初始化Context菜单
        /// </summary>
        private void InitialzieContextMenu()
        {
            contextMenu = new ContextMenu()
            {
                Background = Application.Current.Resources["CherryContextMenuBackground"] as SolidColorBrush,
                BorderBrush = Application.Current.Resources["CherryContextMenuForeground"] as SolidColorBrush,
                IsZoomEnabled = false,
                IsFadeEnabled = false,
            };

            this.menuItemUnBind = new MenuItem() { Header = "取消绑定" };
            this.menuItemUnBind.Foreground = Application.Current.Resources["CherryContextMenuForeground"] as SolidColorBrush;
            this.contextMenu.Items.Add(menuItemUnBind);
        }

        private void ClearMenuCommand()
        {
            // Removing a handler that was never added does nothing, so this runs correctly on the
            // first Loaded of an unbound row.
            menuItemUnBind.Click -= menuItemUnBind_Click;
            ContextMenuService.SetContextMenu(Root, null);
        }

        private void SetupMenuCommand()
        {
            menuItemUnBind.Click += menuItemUnBind_Click;
            ContextMenuService.SetContextMenu(Root, contextMenu);
        }

        /// <summary>
        /// 判断是否是社交类型
        /// </summary>
        /// <param name="sectionType"></param>
        /// <returns></returns>
        private bool IsSocialSectionType(ref string sectionType)
        {
            // Returns true for the app's own type and the three social types. Each social item is
            // cast to its concrete class to read SectionType, so Data must be that class for its
            // AccountType.
            if (Data.AccountType == ThirdPartyBindType.CydaLin)
            {                
                // CydaLin maps to the numeric value of SectionType.CydaLinDoings as text, which
                // matches the string SectionType carried by the other bind items.
                sectionType = ((int)SectionType.CydaLinDoings).ToString();
                return true;
            }
            else if (Data.AccountType == ThirdPartyBindType.SinaWeibo)
            {
                sectionType = (Data as SinaBindItem).SectionType;
                return true;
            }
            else if (Data.AccountType == ThirdPartyBindType.TencentWeibo)
            {
                sectionType = (Data as TencentBindItem).SectionType;
                return true;
            }
            else if (Data.AccountType == ThirdPartyBindType.RenRen)
            {
                sectionType = (Data as RenrenBindItem).SectionType;
                return true;
            }

            // Bookmark and any other type fall through with an empty section type and false.
            sectionType = string.Empty;

            return false;
        }

        /// <summary>
        /// 菜单项点击处理
        /// </summary>        
        private void menuItemUnBind_Click(object sender, RoutedEventArgs e)
        {
            //刷新菜单            
            isBinded = false;
            // The row refreshes itself here because Data is not reassigned, so UpdateData will not
            // run. The state text becomes the unbound hint in gray.
            ClearMenuCommand();
            lblBindState.Text = GetUnBindText();
            lblBindState.Foreground = Application.Current.Resources["CherryMiddleGrayBrush"] as SolidColorBrush;
            // Restores BindTitle, replacing the screen name that the own account type showed while
            // logged in.
            lblBindTitle.Text = Data.BindTitle;

            //刷新版面
            string sectionType = string.Empty;
            // For social types the matching social section is looked up and, if found, set and
            // persisted through UserSectionHelper; a null lookup leaves the sections untouched.
            if (IsSocialSectionType(ref sectionType))
            {
                Section s = UserSectionHelper.Instance.GetSocialSection(sectionType);
                if (s != null)
                {
                    UserSectionHelper.Instance.SetUserSection(s);
                    UserSectionHelper.Instance.PersistUserSection();
                }

            }

            // CydaLin is the app's own login, so unbinding clears App.Settings.Account and
            // resets the sections instead of calling ClearBind.
            if (Data.AccountType == ThirdPartyBindType.CydaLin)
            {
                //自身特殊化处理
                App.Settings.Account = null;

                UserSectionHelper.Instance.ResetSections();              
            }
            else
            {                
                // Third-party types clear their own stored binding on the item.
                Data.ClearBind();
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        protected override void UpdateData(
            ThirdPartyBindItem o, ThirdPartyBindItem n  )
        {
            // Both branches below set isBinded and userName from Data rather than from o or n. The
            // shared tail then picks the title, hint and colour from them.
            string userName = string.Empty;

            // CydaLin shows a round avatar from the logged-in account; all other types show a
            // fixed relative icon from Data.ImageUrl.
            if (Data.AccountType == ThirdPartyBindType.CydaLin)
            {
                //自身圆形头像
                this.borderImage.Visibility = Visibility.Visible;
                this.imageBindItem.Visibility = Visibility.Collapsed;
                this.line.Visibility = Visibility.Visible;

                // Bound means logged on, which requires App.Settings.Account to be non-null. An
                // account with an empty Avatar keeps whatever image was already shown.
                isBinded = App.Settings.IsLoggedOn;
                if (isBinded)
                {
                    if (!string.IsNullOrEmpty(App.Settings.Account.Avatar))
                    {
                        this.imageAvatar.Source = new BitmapImage(new Uri(App.Settings.Account.Avatar, UriKind.Absolute));
                    }

                    userName = App.Settings.Account.ScreenName;
                }
                else
                {
                    this.imageAvatar.Source = null;
                    userName = Data.BindTitle;
                }
            }
            else
            {
                this.borderImage.Visibility = Visibility.Collapsed;
                this.imageBindItem.Visibility = Visibility.Visible;
                this.line.Visibility = Visibility.Collapsed;

                if (!string.IsNullOrEmpty(Data.ImageUrl))
                {
                    // ImageUrl is a path relative to the app package; an empty value keeps the
                    // previous icon.
                    this.imageBindItem.Source = new BitmapImage(new Uri(Data.ImageUrl, UriKind.Relative));
                }

                isBinded = Data.IsBind();
                userName = Data.BindTitle;                
            }

            lblBindTitle.Text = userName;
            // Bound rows get the blue brush and unbound rows gray. Example: a bound Bookmark shows
            // the tap-to-edit hint in blue, while the bound own account shows an empty hint.
            if (isBinded)
            {
                lblBindState.Text = GetBindText();
                lblBindState.Foreground = Application.Current.Resources["CherryLightBlueBrush"] as SolidColorBrush;
            }
            else
            {
                lblBindState.Text = GetUnBindText();
                lblBindState.Foreground = Application.Current.Resources["CherryMiddleGrayBrush"] as SolidColorBrush;
            }
        }

        /// <summary>
        /// Bookmark invites a tap to edit, the own account shows nothing, and every other type
        /// tells the user to long-press to unbind. That last hint matches the menu the Loaded
        /// handler attaches.
        /// </summary>
        private string GetBindText()
        {
            if (Data.AccountType == ThirdPartyBindType.Bookmark)
            {
                return "点击修改";
            }
            else if (Data.AccountType == ThirdPartyBindType.CydaLin)
            {
                return "";
            }
            else
            {
                return "长按,取消绑定";
            }
        }

        /// <summary>
        /// The unbound hint asks for a tap to set up a Bookmark, a tap to log in for the own
        /// account, and a tap to bind for everything else.
        /// </summary>
        private string GetUnBindText()
        {
            if (Data.AccountType == ThirdPartyBindType.Bookmark)
            {
                return "点击设置";
            }
            else if (Data.AccountType == ThirdPartyBindType.CydaLin)
            {
                return "点击登录";
            }
            else
            {
                return "点击绑定";
            }
        }

        #endregion
    }
}
