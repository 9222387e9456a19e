/*
 * Maps a picker index to one of four custom-section kinds (RSS, Sina, Tencent, QQZone), keeps the
 * input prompt text in step with that kind, and looks up the section ID to use from the app
 * settings. Setting SelectedIndex re-runs Initialize, so GetCurrentType drives both the prompt and
 * GetSectionID. Before a search, IsCanSearch checks for a non-empty keyword and a bound account,
 * and shows a toast on the first failed check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Common;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Settings;
using CydaLin.Cherry.Controls;
using HtmlAgilityPack;

namespace CydaLin.Cherry.Phone.ViewModels
{
    public class CustomSectionViewModel : ViewModelBase<CustomSectionViewModel>
    {
        private int selectedIndex;
        /// <summary>
        /// 默认选中的类型: RSS
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                // Initialize runs before the change notification, so InputTips already matches the
                // new kind when bindings react to SelectedIndex.
                Initialize();
                OnPropertyChanged(m => m.SelectedIndex);
            }
        }

        public CustomSectionViewModel()
            : base()
        {
            // Assigning through the property rather than the field also fills InputTips during
            // construction.
            SelectedIndex = 0;
        }

        private string inputTips;
        public string InputTips
        {
            get { return inputTips; }
            set
            {
                inputTips = value;
                OnPropertyChanged(m => m.InputTips);
            }
        }

        public void Initialize()
        {
            CustomSectionType type = GetCurrentType();
            switch (type)
            {
                case CustomSectionType.RSS:
                    InputTips = "请输入博客名称或RSS地址";
                    break;
                case CustomSectionType.Sina:
                    InputTips = "请输入用户昵称";
                    break;
                case CustomSectionType.Tencent:
                    InputTips = "请输入用户昵称";
                    break;
                // Reached for QQZone and any other value, asking for a QQ number.
                default:
                    InputTips = "请输入QQ号";
                    break;
            }
        }

        public CustomSectionType GetCurrentType()
        {
            // Index 0 gives RSS, 1 gives Sina and 2 gives Tencent; any other value, including
            // negatives such as -1, gives QQZone.
            if (selectedIndex == 0)
                return CustomSectionType.RSS;
            else if (selectedIndex == 1)
                return CustomSectionType.Sina;
            else if (selectedIndex == 2)
                return CustomSectionType.Tencent;
            else
                return CustomSectionType.QQZone;
        }

        public string GetSectionID()
        {
            CustomSectionType type = this.GetCurrentType();
            string sctionID = string.Empty;
            // RSS and QQZone share the account's section ID, which stays empty when the user is
            // not logged on.
            if (type == CustomSectionType.RSS || type == CustomSectionType.QQZone)
            {
                if (App.Settings.IsLoggedOn)
                    sctionID = App.Settings.Account.SectionID;
            }
            else if (type == CustomSectionType.Sina)
            {
                sctionID = App.Settings.Social.SinaWeibo.SectionID;
            }
            else if (type == CustomSectionType.Tencent)
            {
                sctionID = App.Settings.Social.TencentWeibo.SectionID;
            }
            return sctionID;
        }

        public bool IsCanSearch(string content)
        {
            // Trim runs first, so content must not be null, and whitespace-only input counts as
            // empty.
            string keyWord = content.Trim();
            if (string.IsNullOrEmpty(keyWord))
            {
                ToastPrompt.Show("请先输入关键字再进行搜索");
                return false;
            }

            CustomSectionType currentType = this.GetCurrentType();
            // Only checked once the keyword is non-empty, so at most one toast appears per call.
            if (!this.IsAccountBinded(currentType))
            {
                ToastPrompt.Show("请先绑定帐号");
                return false;
            }
            return true;
        }

        private bool IsAccountBinded(CustomSectionType type)
        {
            bool bResult = false;
            // RSS and QQZone need no binding; Sina and Tencent pass only when the matching
            // third-party account is bound.
            switch (type)
            {
                case CustomSectionType.RSS:
                    bResult = true;
                    break;
                case CustomSectionType.Sina:
                    bResult = App.Settings.IsThirdPartyBind(ThirdPartyBindType.SinaWeibo);
                    break;
                case CustomSectionType.Tencent:
                    if (App.Settings.IsThirdPartyBind(ThirdPartyBindType.TencentWeibo))
                        bResult = true;
                    break;
                case CustomSectionType.QQZone:
                    bResult = true;
                    break;
                default:
                    break;
            }
            return bResult;
        }

        public void Reset()
        {
            // Writes the field directly, so neither Initialize nor a change notification runs, and
            // InputTips keeps its previous text.
            this.selectedIndex = 0;
        }
    }
}
