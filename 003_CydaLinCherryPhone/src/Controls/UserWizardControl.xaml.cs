/*
 * Builds a two-panel onboarding control entirely in code. A login-or-choose panel and a scrollable
 * panel of grouped sections with a Complete button share the same cell of Root, and only
 * Visibility decides which one shows. The Login button only raises GoLogin. Choosing interests
 * switches panels, takes the UserWizardViewModel from DataContext on first use, and then either
 * asks it to load groups or renders the groups it already has. Complete asks the view model to
 * build the user's sections, detaches from it, then raises InitializeSectionComplate.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Phone.Core;
using CydaLin.Cherry.Phone.ViewModels;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 新手引导，显示登录，搜索
    /// </summary>
    public enum UserWizardState
    {
        /// <summary>
        /// 显示登录，搜索
        /// </summary>
        LoginOrSearch,
        /// <summary>
        /// 显示感兴趣的栏目
        /// </summary>
        InterestedSecion
    }

    /// <summary>
    /// 新手引导控件：先显示登录或挑选栏目，再显示感兴趣的栏目，完成后生成用户订阅
    /// </summary>
    public class UserWizard : UserControl
    {
        #region 视图
        Grid Root;
        StackPanel spLoginOrSearch;
        Grid gridInterested;
        StackPanel spGroups;
        #endregion

        /// <summary>
        /// 点击登录
        /// </summary>
        public event EventHandler GoLogin;

        /// <summary>
        /// 用户订阅生成完毕
        /// </summary>
        public event EventHandler InitializeSectionComplate;

        /// <summary>
        /// Mirrors which panel is visible; only SwitchToWizardUI and btnInterested_Click change it.
        /// </summary>
        public UserWizardState State { get; private set; }

        /// <summary>
        /// Null until the interests button is first pressed, and set back to null after Complete,
        /// so the next run of the wizard re-reads DataContext and subscribes again.
        /// </summary>
        private UserWizardViewModel viewModel;

        public UserWizard()
        {
            BuildUI();
            // Both panels sit in the same cell of Root, so this call is what hides the interests
            // grid at start and leaves only the login panel showing.
            SwitchToWizardUI();
        }

        #region 视图构建
        private void BuildUI()
        {
            Root = new Grid();

            spLoginOrSearch = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
            spLoginOrSearch.Children.Add(new TextBlock() { Name = "lblWelcome", Text = "登录云阅，同步你的频道和收藏", HorizontalAlignment = HorizontalAlignment.Center });
            Button btnLogin = new Button() { Name = "btnLogin", Content = "登录" };
            btnLogin.Click += btnLogin_Click;
            Button btnInterested = new Button() { Name = "btnInterested", Content = "挑选感兴趣的内容" };
            btnInterested.Click += btnInterested_Click;
            spLoginOrSearch.Children.Add(btnLogin);
            spLoginOrSearch.Children.Add(btnInterested);

            gridInterested = new Grid();
            gridInterested.RowDefinitions.Add(new RowDefinition());
            // Row 0 keeps the default star height and takes the remaining space for the scroller;
            // row 1 sizes itself to the Complete button.
            gridInterested.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            spGroups = new StackPanel() { Name = "spGroups", Margin = new Thickness(24, 0, 12, 0) };
            ScrollViewer svGroups = new ScrollViewer() { Content = spGroups };
            Button btnComplete = new Button() { Name = "btnComplete", Content = "完成" };
            btnComplete.Click += btnComplete_Click;
            Grid.SetRow(btnComplete, 1);
            // svGroups gets no Grid.Row, so it stays in row 0 above the button.
            gridInterested.Children.Add(svGroups);
            gridInterested.Children.Add(btnComplete);

            Root.Children.Add(spLoginOrSearch);
            Root.Children.Add(gridInterested);
            Content = Root;
        }

        /// <summary>
        /// 按分组显示感兴趣的栏目
        /// </summary>
        private void BuildGroups()
        {
            // Clearing first lets repeated calls rebuild rather than append; with no view model or
            // no groups the panel is simply left empty.
            spGroups.Children.Clear();
            if (viewModel == null || viewModel.Groups == null)
            {
                return;
            }
            foreach (SectionGroup group in viewModel.Groups)
            {
                // Each group adds a header with its Key followed by a WrapPanel of its sections,
                // so spGroups alternates header and panel.
                spGroups.Children.Add(new TextBlock() { Text = group.Key, Margin = new Thickness(0, 12, 0, 12) });
                WrapPanel wpSections = new WrapPanel();
                foreach (Section section in group)
                {
                    wpSections.Children.Add(new InterestedLLSSectionItem() { Name = "interestedItem", Data = section });
                }
                spGroups.Children.Add(wpSections);
            }
        }
        #endregion

        /// <summary>
        /// 回到登录，搜索界面
        /// </summary>
        public void SwitchToWizardUI()
        {
            State = UserWizardState.LoginOrSearch;
            spLoginOrSearch.Visibility = Visibility.Visible;
            gridInterested.Visibility = Visibility.Collapsed;
        }

        #region 事件
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a "Groups" change triggers a rebuild; other property notifications are ignored.
            if (e.PropertyName == "Groups")
            {
                BuildGroups();
            }
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            if (GoLogin != null)
            {
                GoLogin(this, EventArgs.Empty);
            }
        }

        private void btnInterested_Click(object sender, RoutedEventArgs e)
        {
            State = UserWizardState.InterestedSecion;
            spLoginOrSearch.Visibility = Visibility.Collapsed;
            gridInterested.Visibility = Visibility.Visible;
            if (viewModel == null)
            {
                // Precondition: DataContext must already be a UserWizardViewModel when the button
                // is first pressed, or the subscription on the next line has nothing to attach to.
                viewModel = DataContext as UserWizardViewModel;
                viewModel.PropertyChanged += viewModel_PropertyChanged;
            }
            // The subscription above comes first so that, when groups are still unloaded, the
            // "Groups" notification raised after InitializeInterestedSection reaches BuildGroups;
            // loaded groups are rendered at once.
            if (viewModel.Groups == null)
            {
                viewModel.InitializeInterestedSection();
            }
            else
            {
                BuildGroups();
            }
        }

        private void btnComplete_Click(object sender, RoutedEventArgs e)
        {
            // Relies on viewModel having been set by btnInterested_Click; the Complete button only
            // shows on the interests panel.
            viewModel.InitializeUserSection();
            // Unsubscribing before dropping the reference keeps a later wizard run from attaching
            // a second handler to the same view model.
            viewModel.PropertyChanged -= viewModel_PropertyChanged;
            viewModel = null;
            if (InitializeSectionComplate != null)
            {
                InitializeSectionComplate(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
