/*
 * Page listing additional share targets; each navigation to it rebuilds the share view model's
 * items before the base handler runs.
 */
using Microsoft.Phone.Controls;
using System.Windows.Navigation;

namespace CydaLin.Cherry.Phone
{
    /// <summary>
    /// 更多分享项页面
    /// </summary>
	public partial class MoreSharePage : PhoneApplicationPage
	{
		public MoreSharePage()
		{
			InitializeComponent();
		}

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            ViewModelLocator.Instance.ShareVM.InitAllShareItems();
            base.OnNavigatedTo(e);
        }
	}
}
