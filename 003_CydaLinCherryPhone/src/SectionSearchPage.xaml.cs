/*
 * A search page for subscription sources. The text box gets focus when the page loads, and
 * pressing Enter runs the search. A non-empty keyword shows the result control, starts an Rss
 * search in it and logs a search event. The text colour switches between two app resource brushes
 * as focus comes and goes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CydaLin.Cherry.Phone.Controls;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone
{
    public partial class SectionSearchPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        public SectionSearchPage()
        {
            InitializeComponent();

            // Focus is deferred to Loaded, when the page's elements are in the visual tree.
            Loaded += new RoutedEventHandler(SectionSearchPage_Loaded);
            MaskPanel.DataContext = App.Settings;
        }
        void SectionSearchPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.phoneTxtSearchContent.Focus();
        }
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            StatisticsContext.LogPageView();
            base.OnNavigatedTo(e);
        }
        private void phoneTxtSearchContent_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)//您按的是enter键
            {
                Search();
            }
        }

        private void Search()
        {
            
            string keyWord = this.phoneTxtSearchContent.Text.Trim();
            // The keyword is trimmed first, so input made only of spaces counts as empty. It shows
            // the prompt and runs no search.
            if (string.IsNullOrEmpty(keyWord))
            {
                MessageBox.Show("请先输入关键字再进行搜索", "提示", MessageBoxButton.OK);
                return;
            }
            this.resultSection.Visibility = Visibility.Visible;
            // The result control is made visible before the search starts. The empty string and
            // UserDefinedType.Rss are passed as they are.
            this.resultSection.StartSearch(keyWord, "",UserDefinedType.Rss);
            // 统计事件，订阅源，搜索按钮
            StatisticsContext.LogEvent(StatisticsContext.EventOtherOnSearchClick);
            //搜索之后,应该让tbx失去焦点.如果不处理的话,插入状态后,手机会从底部占去一个状态栏的高度.(显示与不显示,会造成高度变化)
            this.Focus();
        }
        
        private void phoneTxtSearchContent_GotFocus(object sender, RoutedEventArgs e)
        {
            // The brushes come from application resources through "as", so a missing key sets the
            // Foreground to null.
            this.phoneTxtSearchContent.Foreground = Application.Current.Resources["CherrySearchContentFocusedBrush"] as SolidColorBrush;
        }
        private void phoneTxtSearchContent_LostFocus(object sender, RoutedEventArgs e)
        {
            this.phoneTxtSearchContent.Foreground = Application.Current.Resources["CherrySearchContentUnFocusedBrush"] as SolidColorBrush;
        }
    }
}
