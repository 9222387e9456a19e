namespace CydaLin.Cherry.Phone.Controls
{
	public class TopSectionItem : global::CydaLin.Cherry.Phone.Controls.SectionItem
	{
		protected override void UpdateBg()
		{
			if (ViewModelLocator.Instance.SectionCenterVM.AllSectionRank == null
						|| ViewModelLocator.Instance.SectionCenterVM.AllSectionRank.Top == null)
			{
				return;
			}
			int index = ViewModelLocator.Instance.SectionCenterVM.AllSectionRank.Top.IndexOf(Data);
			if (index % 2 == 0)
			{
				canvasContent.Background = (global::System.Windows.Application.Current.Resources["CherryShareLightBrush"] as global::System.Windows.Media.SolidColorBrush) as global::System.Windows.Media.Brush;
			}
			else
			{
				canvasContent.Background = (global::System.Windows.Application.Current.Resources["CherryShareDeepBrush"] as global::System.Windows.Media.SolidColorBrush) as global::System.Windows.Media.Brush;
			}
		}
		~TopSectionItem()
		{
		}
	}
}
