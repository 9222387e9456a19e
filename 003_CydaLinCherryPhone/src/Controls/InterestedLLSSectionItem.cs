/*
 * Renders one selectable section tile in a wizard grid: a background square, the section's icon, a
 * check mark and a title. A tap flips the section's IsSelect flag, reports the change to the user
 * wizard view model, and redraws the background and check mark, so model, view model and tile stay
 * in step. When a section is bound, UpdateData sets the icon from the section identity and applies
 * the same selection drawing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CydaLin.Cherry.Service.Models;
using Image = System.Windows.Controls.Image;


namespace CydaLin.Cherry.Phone.Controls
{
    public class InterestedLLSSectionItem : ImageContentControl<Section>
    {
        #region 视图
        Grid Root;
        Image imageBg;
        Image imageSection;
        Image imageSelect;

        TextBlock lblTitle;
        #endregion

        #region 视图构建
        protected override void BuildUI()
        {
            // The 125 height leaves 26 units below the 99 background for the bottom-aligned title.
            Root = new Grid()
            {
                Width = 99,
                Height = 125,
                Margin = new Thickness(0, 0, 12, 14),
            };
            Root.Tap += Root_Tap;
            imageBg = new Image()
            {
                Width = 99,
                Height = 99,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Top,
            };
            // A top margin of 12 and horizontal centering place the 73 icon near the middle of the
            // 99 background, with 13 units on each side.
            imageSection = new Image()
            {
                Width = 73,
                Height = 73,
                Margin = new Thickness(0, 12, 0, 0),
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Center,
            };
            // A left and top margin of 59 plus a size of 28 put the check mark's far edges at 87,
            // so it overlaps the lower right area of the background.
            imageSelect = new Image()
            {
                Width = 28,
                Height = 28,
                Margin = new Thickness(59, 59, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Source = new BitmapImage(new Uri("/Assets/Images/Wizards/tip_selected.png", UriKind.Relative)),
            };
            lblTitle = new TextBlock()
            {
                FontSize = 14,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom,
                Foreground = Application.Current.Resources["CherryInterestedSectionTitleBrush"] as SolidColorBrush,
            };
            Root.Children.Add(imageBg);
            Root.Children.Add(imageSection);           
            Root.Children.Add(imageSelect);
            Root.Children.Add(lblTitle);
            Content = Root;
        }
        #endregion

        #region 事件
        void Root_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The flag is flipped before the view model is notified, so IsSelectChanged receives
            // the new state.
            Data.IsSelect = !Data.IsSelect;
            ViewModelLocator.Instance.UserWizardVM.IsSelectChanged(Data, Data.IsSelect);
            UpdateBg();
            UpdateVisibility();
        }
        #endregion

        #region 更新数据
        protected override void UpdateData(Section o, Section n)
        {
            // The icon path is built from SectionIdentity, so each identity needs a matching png
            // under InterestedSections.
            imageSection.Source = new BitmapImage(new Uri("/Assets/Images/InterestedSections/" + Data.SectionIdentity + ".png", UriKind.Relative));
            UpdateBg();
            UpdateVisibility();
            lblTitle.Text = Data.Title;
        }

        void UpdateVisibility()
        {
            imageSelect.Visibility = Data.IsSelect ? Visibility.Visible : Visibility.Collapsed;
        }

        void UpdateBg()
        {
            // Selected and unselected states use different background images, and this is
            // reapplied after every tap and every data update.
            string bgUrl = Data.IsSelect ? "/Assets/Images/Wizards/bg_selected.png" : "/Assets/Images/Wizards/bg_unselected.png";
            imageBg.Source = new BitmapImage(new Uri(bgUrl, UriKind.Relative));
        }

        #endregion

        ~InterestedLLSSectionItem()
        {
        }

    }
}
