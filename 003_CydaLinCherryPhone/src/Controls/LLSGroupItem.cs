/*
 * Draws one 96-by-96 group tile showing the group's key. The Data dependency property drives
 * everything. The first non-null value builds the grid and label, later values only restyle and
 * relabel the existing ones, and a null value is ignored. Empty groups are shown gray and made
 * untappable, while non-empty ones are light blue with the tilt effect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.Controls
{
    public class LLSGroupItem:ContentControl
    {
        #region 新闻分组视图
        Grid Root;
        TextBlock lblGroupName;
        #endregion

        #region 视图依赖属性
        public SectionGroup Data
        {
            get { return (SectionGroup)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(SectionGroup), typeof(LLSGroupItem), new PropertyMetadata(null, OnDataChanged));

        private static void OnDataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LLSGroupItem control = sender as LLSGroupItem;
            // A null value is ignored and leaves the previous tile in place. An old value of null
            // means no UI exists yet, so the UI is built first; switching from null back to a
            // group therefore builds a fresh grid.
            if (e.NewValue != null)
            {
                SectionGroup group = e.NewValue as SectionGroup;
                if (e.OldValue != null)
                {
                    control.UpdateData(group);
                }
                else
                {
                    control.Content = control.BuildUI(group);
                    control.UpdateData(group);
                }
            }
        }
        #endregion

        #region 绘制视图
        object BuildUI(SectionGroup group)
        {
            Root = new Grid()
            {
                Width=96,
                Height=96,
                Margin=new Thickness(6,6,6,6),
            };
            lblGroupName = new TextBlock()
            {
                FontSize=36,
                HorizontalAlignment=HorizontalAlignment.Left,
                VerticalAlignment=VerticalAlignment.Bottom,
                Margin=new Thickness(6,0,0,6),
            };
            Root.Children.Add(lblGroupName);
            
            return Root;
        }
        #endregion

        #region 更新数据
        void UpdateData(SectionGroup group)
        {
            // Gray here is ARGB 255,129,129,129. Turning off hit testing keeps taps on an empty
            // group from reaching the control.
            if (group.Count == 0)
            {
                Root.Background = new SolidColorBrush(Color.FromArgb(255, 129, 129, 129));
                lblGroupName.Foreground = Application.Current.Resources["CherryWhiteBrush"] as SolidColorBrush;
                IsHitTestVisible = false;
            }
            else
            {
                Root.Background = Application.Current.Resources["CherryLightBlueBrush"] as SolidColorBrush;
                lblGroupName.Foreground = Application.Current.Resources["CherryWhiteBrush"] as SolidColorBrush;

                // Tilt is applied only to non-empty groups, so pressed feedback appears only where
                // tapping is possible.
                CydaLin.Cherry.Controls.CherryTiltEffect.SetIsTiltEnabled(Root, true);
            }
                    // The label shows the group's Key for both empty and non-empty groups.
                    lblGroupName.Text = group.Key;
        }
        #endregion
    }
}
