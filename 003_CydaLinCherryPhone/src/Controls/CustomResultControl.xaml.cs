/*
 * Runs a section search and shows the results in a list, switching between a loading panel, the
 * list and a no-result panel. StartSearch sends the URL-encoded keyword, section ID, type, page
 * and a count of 20 through a UserDefinedHttpTask. Before binding, it marks each returned section
 * as selected or not according to UserSectionHelper. A null or empty result and a faulted request
 * both end on the no-result panel. Tapping a listed section passes it to UserSectionHelper and
 * stores the returned flag on it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Phone.Helper;

namespace CydaLin.Cherry.Phone.Controls
{
    public partial class CustomResultControl : UserControl
    {
        /// <summary>
        /// Number of sections asked for in each request.
        /// </summary>
        private static readonly int pageSize = 20;

        private int page;
        private string type;

        public CustomResultControl()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        public void StartSearch(string keyword, string sectionID, string type)
        {
            this.type = type;

            // Hides the previous result and the no-result panel so that only the loading panel
            // shows while the request is running.
            PanelNoResult.Visibility = Visibility.Collapsed;
            lbSections.Visibility = Visibility.Collapsed;
            PanelStarting.Visibility = Visibility.Visible;

            UserDefinedBundle bundle = new UserDefinedBundle()
            {
                Keyword = HttpUtility.UrlEncode(keyword),
                SectionID = sectionID,
                Type = type,
                Page = page,
                Count = pageSize
            };

            UserDefinedHttpTask task = new UserDefinedHttpTask(bundle);

            task.Completed += (sender, e) =>
            {
                PanelStarting.Visibility = Visibility.Collapsed;                

                // A null result and an empty one are handled the same way, by showing the
                // no-result panel.
                if (e.Result != null && e.Result.Count != 0)
                {
                    foreach (Section item in e.Result)
                    {
                        // Sets each item's selection flag from the user's current sections before
                        // binding, so the list shows their state when it first appears.
                        item.IsSelect = UserSectionHelper.Instance.IsSelectedSection(item);
                    }

                    lbSections.ItemsSource = e.Result;
                    lbSections.Visibility = Visibility.Visible;
                }
                else
                {
                    PanelNoResult.Visibility = Visibility.Visible;
                }
            };

            task.Faulted += (sender, e) =>
            {         

                PanelStarting.Visibility = Visibility.Collapsed;

                PanelNoResult.Visibility = Visibility.Visible;                
            };

            task.Execute();
        }

        private void LbSections_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex to -1 below raises this handler again with no selection;
            // this check makes that second call do nothing.
            if (lbSections.SelectedIndex != -1)
            {
                Section selectedSection = (Section)lbSections.SelectedItem;
                // The helper's return value, not a plain toggle of the old flag, becomes the
                // item's IsSelect.
                bool isSelected = UserSectionHelper.Instance.SetUserSection(selectedSection);
                selectedSection.IsSelect = isSelected;
            }

            // Clearing the selection lets the same section be tapped again.
            lbSections.SelectedIndex = -1;
        }
    }
}
