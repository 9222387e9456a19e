/*
 * Row of the section center's sub-section list. It alternates background brushes by the row's
 * position in SectionCenterVM.SubSections. For the social sub-section type a tap toggles the
 * user's section when already selected; otherwise it links a section from account settings already
 * bound, or opens the login page for that account. GetBindSection builds the Section from
 * settings, and GetBindUrl picks the page when nothing is bound. Taps under any other sub-section
 * type go to the base handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CydaLin.Cherry.OpenAPI.Common;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone.ViewModels;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Settings;

namespace CydaLin.Cherry.Phone.Controls
{
	public class SubSectionsItem : SectionItem
	{
		protected override void UpdateBg()
		{
			// With no SubSections list there is no index to base the colour on, so the current
			// background is kept.
			if (ViewModelLocator.Instance.SectionCenterVM.SubSections == null)
			{
				return;
			}
			int index = ViewModelLocator.Instance.SectionCenterVM.SubSections.IndexOf(Data);
			// Even indexes such as 0 or 2 get the light brush and odd ones the deep brush; if Data
			// is not in the list, IndexOf gives -1 and -1 % 2 is -1, so it gets the deep brush.
			if (index % 2 == 0)
			{
				canvasContent.Background = (Application.Current.Resources["CherryShareLightBrush"] as SolidColorBrush);
			}
			else
			{
				canvasContent.Background = (Application.Current.Resources["CherryShareDeepBrush"] as SolidColorBrush);
			}
		}

		protected override void canvasContent_Tap(object sender, GestureEventArgs e)
		{
			switch (ViewModelLocator.Instance.SectionCenterVM.CurrentSubSectionType)
			{
			case SubSectionType.SocialSection:
				if (Data.IsSelect)
				{
					// For a selected item the value returned by SetUserSection becomes its new
					// IsSelect.
					Data.IsSelect = UserSectionHelper.Instance.SetUserSection(Data);
					break;
				}
				Section bindSection = GetBindSection();
				if (bindSection == null)
				{
					string bindUrl = GetBindUrl();
					// An unknown SectionType yields an empty URL, so the tap does nothing.
					if (!string.IsNullOrEmpty(bindUrl))
					{
						(Application.Current as App).RootFrame.Navigate(new Uri(bindUrl, UriKind.Relative));
					}
					break;
				}
				UserSectionHelper.Instance.SetUserSection(bindSection);
				// SetUserSection is given the settings-built section, so its IsSelect and
				// SectionID are copied back onto Data for the list to reflect.
				Data.IsSelect = bindSection.IsSelect;
				Data.SectionID = bindSection.SectionID;
				break;
			default:
				base.canvasContent_Tap(sender, e);
				break;
			}
		}

		/// <summary>
		/// Maps SectionType "3" to the login page, and "4", "5" and "9" to the open-account login
		/// page with the matching AuthorizeType; any other type gives an empty string.
		/// </summary>
		private string GetBindUrl()
		{
			string url = string.Empty;
			if (Data.SectionType == 3.ToString())
			{
				url = "/LoginPage.xaml";
			}
			else if (Data.SectionType == 4.ToString())
			{
				url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.SinaWeibo;
			}
			else if (Data.SectionType == 5.ToString())
			{
				url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.TencentWeibo;
			}
			else if (Data.SectionType == 9.ToString())
			{
				url = "/OpenAccountLogin.xaml?AuthorizeType=" + AuthorizeType.Renren;
			}
			return url;
		}

		/// <summary>
		/// Returns null when the type is not one of "3", "4", "5" or "9", or when the matching
		/// account is not logged on or bound.
		/// </summary>
		private Section GetBindSection()
		{
			Section result = null;
			if (Data.SectionType == 3.ToString())
			{
				if (App.Settings.IsLoggedOn)
				{
					Section section = new Section();
					section.Title = "示例社区";
					section.SectionID = App.Settings.Account.SectionID;
					section.SectionType = App.Settings.Account.SectionType;
					result = section;
				}
			}
			else if (Data.SectionType == 4.ToString())
			{
				if (App.Settings.IsThirdPartyBind(ThirdPartyBindType.SinaWeibo))
				{
					Section section = new Section();
					section.Title = App.Settings.Social.SinaWeibo.BindTitle;
					section.SectionID = App.Settings.Social.SinaWeibo.SectionID;
					section.SectionType = App.Settings.Social.SinaWeibo.SectionType;
					result = section;
				}
			}
			else if (Data.SectionType == 5.ToString())
			{
				if (App.Settings.IsThirdPartyBind(ThirdPartyBindType.TencentWeibo))
				{
					Section section = new Section();
					section.Title = App.Settings.Social.TencentWeibo.BindTitle;
					section.SectionID = App.Settings.Social.TencentWeibo.SectionID;
					section.SectionType = App.Settings.Social.TencentWeibo.SectionType;
					result = section;
				}
			}
			else if (Data.SectionType == 9.ToString() && App.Settings.IsThirdPartyBind(ThirdPartyBindType.RenRen))
			{
				Section section = new Section();
				section.Title = App.Settings.Social.Renren.BindTitle;
				section.SectionID = App.Settings.Social.Renren.SectionID;
				section.SectionType = App.Settings.Social.Renren.SectionType;
				result = section;
			}
			return result;
		}
	}
}
