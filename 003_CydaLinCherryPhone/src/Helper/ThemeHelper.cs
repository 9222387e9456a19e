/*
 * Applies and toggles the app's skins, stored as App.Settings.Basic.Skin, where 0 is the generic
 * skin and 1 the black one. A luminance setting tints the generic skin's background. SetTheme
 * swaps the merged resource dictionaries, sets the root frame background, reloads the current
 * page, empties the back stack and then sets the static theme flag. LoadTheme applies the same
 * settings without navigating. SwitchDarkMode only flips the setting, so SetTheme or LoadTheme
 * must put it on screen.
 */
using CydaLin.Cherry.Phone.Common;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace CydaLin.Cherry.Phone.Helper
{
    public class ThemeHelper
    {
        /// <summary>
        /// Set true at the end of each SetTheme and cleared by ResetThemeState or the public
        /// setter; no code here reads it.
        /// </summary>
        private static bool isThemeSeted = false;

        // 是否设置了主题
        public static bool IsThemeSeted
        {
            get { return ThemeHelper.isThemeSeted; }
            set { ThemeHelper.isThemeSeted = value; }
        }

        // 重置主题设置状态
        public static void ResetThemeState()
        {
            ThemeHelper.isThemeSeted = false;
        }
        
        // 设置当前主题
        public static void SetTheme()
        {
            Application.Current.Resources.MergedDictionaries.Clear();
            ResourceDictionary skin = new ResourceDictionary();
            // The generic skin derives its background gray from Luminance, with each channel 255
            // minus it, so Luminance 30 gives (225, 225, 225). The black skin uses solid black.
            switch (App.Settings.Basic.Skin)
            {
                case 0:
                    skin.Source = new Uri("/CydaLin.Cherry.Phone;Component/Skin/Generic/Style.xaml", UriKind.Relative);
                    (Application.Current as App).RootFrame.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance)));
                    break;
                case 1:
                    skin.Source = new Uri("/CydaLin.Cherry.Phone;Component/Skin/Black/Style.xaml", UriKind.Relative);
                    (Application.Current as App).RootFrame.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    break;
            }
            Application.Current.Resources.MergedDictionaries.Add(skin);
            // The page is reloaded after the new dictionary is merged so its resources resolve
            // against the new skin.
            RefreshCurrentPage();
            
            // 清除全部后退栈
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            // Back-stack pages were built with the old skin, so all of them are removed. A failed
            // removal stops the loop.
            while (frame.BackStack.Any())
            {
                try
                {
                    frame.RemoveBackEntry();
                }
                catch (Exception)
                {
                    break;
                }
            }

            ThemeHelper.isThemeSeted = true;
        }

        public static void RefreshCurrentPage()
        {
            // The URI is toggled so it always differs from the current one and forces navigation:
            // a query is added when none exists, and an existing query gets the refresh parameter added or removed.
            string url = (Application.Current.RootVisual as System.Windows.Controls.Frame).CurrentSource.ToString();
            // For example "/Main.xaml" becomes "/Main.xaml?refreshIndex=0", and "/Main.xaml?a=1"
            // becomes "/Main.xaml?a=1&refreshIndex=0", then returns to "/Main.xaml?a=1" on the
            // next call.
            int index = url.IndexOf("?");
            if (index == -1)
            {
                url = string.Format("{0}?refreshIndex={1}", url, 0);
            }
            else
            {
                url = url.Contains("refreshIndex=0") ? url.Replace("&refreshIndex=0", "").Replace("?refreshIndex=0", "") : url + "&refreshIndex=0";
            }
            (Application.Current.RootVisual as System.Windows.Controls.Frame).Source = new Uri(url, UriKind.Relative);

        }

        /// <summary>
        /// Unlike SetTheme, it neither navigates nor clears the back stack. For skin 0 it keeps the
        /// merged dictionaries as they are and only sets the background. The root frame's default
        /// font family and weight are read from application resources after any dictionary swap, so
        /// they come from whatever dictionaries are merged at that point.
        /// </summary>
        public static void LoadTheme()
        {
            if (App.Settings.Basic.Skin == 0)
            {
                (Application.Current as App).RootFrame.Background = new SolidColorBrush(Color.FromArgb(255, (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance)));
            }
            else
            {
                Application.Current.Resources.MergedDictionaries.Clear();
                ResourceDictionary skin = new ResourceDictionary();
                skin.Source = new Uri("/CydaLin.Cherry.Phone;Component/Skin/Black/Style.xaml", UriKind.Relative);
                Application.Current.Resources.MergedDictionaries.Add(skin);
                (Application.Current as App).RootFrame.Background = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
            (Application.Current as App).RootFrame.FontFamily = Application.Current.Resources["CherryFontFamilyDefault"] as FontFamily;
            (Application.Current as App).RootFrame.FontWeight = (FontWeight)Application.Current.Resources["CherryFontWeightDefault"];
        }

        /// <summary>
        /// The generic skin uses a fixed gray. The other skin uses the same 255-minus-Luminance
        /// gray that the generic skin paints as its background, so Luminance 0 gives white.
        /// </summary>
        public static Color GetBottomTipsForground()
        {
            if (App.Settings.Basic.Skin == 0)
            {
                return Color.FromArgb(255, 170, 173, 178);
            }
            else
            {
                return Color.FromArgb(255, (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance), (byte)(255 - App.Settings.Basic.Luminance));
            }
        }

        /// <summary>
        /// Only skin 1 counts as dark.
        /// </summary>
        public static bool IsDarkMode()
        {
            if (App.Settings.Basic.Skin == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any skin other than 1 becomes 1, and 1 becomes 0. Only the setting changes here.
        /// </summary>
        public static void SwitchDarkMode()
        {
            if (IsDarkMode())
            {
                App.Settings.Basic.Skin = 0;
            }
            else
            {
                App.Settings.Basic.Skin = 1;
            }
        }

        /// <summary>
        /// Returns an empty string instead of throwing when the root visual is not a Frame or has
        /// no current source, since the resulting exception is swallowed.
        /// </summary>
        public static string GetCurrentPageSource()
        {
            string currentPageSource = string.Empty;
            try
            {
                currentPageSource = (Application.Current.RootVisual as System.Windows.Controls.Frame).CurrentSource.ToString();
            }
            catch (Exception)
            {
            }
            return currentPageSource;
        }
    }
}
