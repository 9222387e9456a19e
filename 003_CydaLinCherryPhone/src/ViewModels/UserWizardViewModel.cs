/*
 * Holds the grouped catalogue of sections a user can subscribe to in the wizard, and turns the
 * user's choices into the stored section list. InitializeInterestedSection builds a fixed set of
 * groups, with some entries preselected, and publishes it to Groups on the UI dispatcher. The view
 * reports each check or uncheck through IsSelectChanged, which sets IsSelect on the matching
 * section. InitializeUserSection then reads those flags back, puts one fixed section in front and
 * hands the list to UserSectionHelper to be persisted. All three methods need Groups to be
 * non-null, so InitializeInterestedSection must run first, and Reset clears Groups again.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Phone.Models;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Phone.Helper;
using CydaLin.Cherry.Phone;
using CydaLin.Cherry.Service;


namespace CydaLin.Cherry.Phone.ViewModels
{
    /// <summary>
    /// Defines the data from the user wizard control
    /// </summary>
    public class UserWizardViewModel : ViewModelBase<UserWizardViewModel>
    {
        /// <summary>
        /// Passes null to the base constructor, so this view model gets no navigation service,
        /// unlike ViewPictureViewModel, which forwards one.
        /// </summary>
        public UserWizardViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// Backing field for Groups. It stays null until the callback dispatched by
        /// InitializeInterestedSection runs, and becomes null again after Reset.
        /// </summary>
        private ObservableCollection<SectionGroup> groups;

        /// <summary>
        /// Gets or sets the set of groups shown to the user
        /// </summary>
        public ObservableCollection<SectionGroup> Groups
        {
            get
            {
                return groups;
            }
            set
            {
                groups = value;
                // Raises the change notification on every assignment, even when the same
                // collection is assigned again, so bindings re-read it each time.
                OnPropertyChanged(m => m.Groups);
            }
        }

        /// <summary>
        /// Finds the section by SectionIdentity rather than by reference, so the Section passed in
        /// can be a different instance from the one held in Groups. Only the first match is
        /// updated, and nothing changes when no section matches. Throws if Groups is still null.
        /// </summary>
        public void IsSelectChanged(Section section, bool isSelected)
        {
            bool isExist = false;
            foreach (SectionGroup group in Groups)
            {
                // Once the inner loop has found the match, this stops the scan of the remaining
                // groups.
                if (isExist)
                {
                    break;
                }
                foreach (Section model in group)
                {
                    if (model.SectionIdentity == section.SectionIdentity)
                    {
                        model.IsSelect = isSelected;
                        isExist = true;
                        break;
                    }
                }
            }
        }

        public void InitializeUserSection()
        {
            ObservableCollection<Section> temp = new ObservableCollection<Section>();
            // This fixed section is always placed first, already selected and offline, whatever
            // the user picked.
            Section chooseSection = new Section() { SectionID = "100", SectionType = "33", Title = "今日热点",IsSelect=true,IsOffline=true };
            temp.Add(chooseSection);
            foreach (SectionGroup statusGroup in Groups)
            {
                foreach (Section model in statusGroup)
                {
                    // Every checked section in every group is appended in group order and marked
                    // offline. With the default choices the result has six sections: the fixed one
                    // plus the five preselected in the first group.
                    if (model.IsSelect == true)
                    {
                        model.IsOffline = true;
                        temp.Add(model);
                    }
                }
            }
            // Replaces the helper's whole list instead of merging into it. The assignment has to
            // come before PersistUserSection so that the new list is the one saved.
            UserSectionHelper.Instance.UserSections = temp;
            UserSectionHelper.Instance.PersistUserSection();
        }

        public void InitializeInterestedSection()
        {
            // Builds nine groups in display order. Only the first five entries of the first group
            // start with IsSelect set, so they become the subscription if the user changes
            // nothing.
            ObservableCollection<SectionGroup> temp = new ObservableCollection<SectionGroup>();

            SectionGroup group1 = new SectionGroup("编辑推荐");
            group1.Add(new Section() { Title = "南都周刊", SectionID = "1000453", SectionType = "0", IsSelect = true });
            group1.Add(new Section() { Title = "虎嗅网", SectionID = "1289851", SectionType = "0", IsSelect = true });
            group1.Add(new Section() { Title = "FT中文网", SectionID = "1185664", SectionType = "0", IsSelect = true });
            group1.Add(new Section() { Title = "中国新闻网", SectionID = "1146855", SectionType = "0", IsSelect = true });
            group1.Add(new Section() { Title = "南都娱乐周刊", SectionID = "1116054", SectionType = "0", IsSelect = true });
            group1.Add(new Section() { Title = "译言-体育", SectionID = "1206866", SectionType = "0" });
            group1.Add(new Section() { Title = "美文日赏", SectionID = "1148992", SectionType = "0" });
            group1.Add(new Section() { Title = "嘉人", SectionID = "1085969", SectionType = "0" });

            SectionGroup group2 = new SectionGroup("新闻");
            group2.Add(new Section() { Title = "南方周末", SectionID = "1000023", SectionType = "0" });
            group2.Add(new Section() { Title = "网易有态度", SectionID = "1057820", SectionType = "0" });
            group2.Add(new Section() { Title = "中国周刊", SectionID = "1057813", SectionType = "0" });
            group2.Add(new Section() { Title = "网事联播", SectionID = "1271257", SectionType = "0" });

            SectionGroup group3 = new SectionGroup("科技");
            group3.Add(new Section() { Title = "知乎每日精选", SectionID = "1199167", SectionType = "0" });
            group3.Add(new Section() { Title = "钛媒体", SectionID = "1410319", SectionType = "0" });
            group3.Add(new Section() { Title = "pingwest", SectionID = "1379576", SectionType = "0" });
            group3.Add(new Section() { Title = "果壳网", SectionID = "1116069", SectionType = "0" });
            group3.Add(new Section() { Title = "爱范儿", SectionID = "1000806", SectionType = "0" });
            group3.Add(new Section() { Title = "腾讯数码", SectionID = "1353469", SectionType = "0" });
            group3.Add(new Section() { Title = "36氪", SectionID = "1057676", SectionType = "0" });
            group3.Add(new Section() { Title = "WPDang", SectionID = "1257541", SectionType = "0" });

            SectionGroup group4 = new SectionGroup("财经");
            group4.Add(new Section() { Title = "和讯财经", SectionID = "1393328", SectionType = "0" });
            group4.Add(new Section() { Title = "华尔街日报", SectionID = "1000303", SectionType = "0" });
            group4.Add(new Section() { Title = "财新网", SectionID = "1122600", SectionType = "0" });
            group4.Add(new Section() { Title = "全球新闻眼", SectionID = "1377295", SectionType = "0" });

            SectionGroup group5 = new SectionGroup("体育");
            group5.Add(new Section() { Title = "虎扑足球", SectionID = "1001530", SectionType = "0" });
            group5.Add(new Section() { Title = "体坛周报", SectionID = "1122589", SectionType = "0" });
            group5.Add(new Section() { Title = "网易体育日评 ", SectionID = "1057927", SectionType = "0" });
            group5.Add(new Section() { Title = "usportnews", SectionID = "1424537", SectionType = "0" });


            SectionGroup group6 = new SectionGroup("娱乐");
            group6.Add(new Section() { Title = "中国娱乐网", SectionID = "1313603", SectionType = "0" });
            group6.Add(new Section() { Title = "中新网明星八卦", SectionID = "1399532", SectionType = "0" });
            group6.Add(new Section() { Title = "糗事百科 ", SectionID = "1000035", SectionType = "0" });
            group6.Add(new Section() { Title = "有意思吧", SectionID = "1000003", SectionType = "0" });

            SectionGroup group7 = new SectionGroup("人文");
            group7.Add(new Section() { Title = "南方人物周刊", SectionID = "1146882", SectionType = "0" });
            group7.Add(new Section() { Title = "读书频道", SectionID = "1241483", SectionType = "0" });
            group7.Add(new Section() { Title = "豆瓣九点-文化", SectionID = "1199201", SectionType = "0" });
            group7.Add(new Section() { Title = "意林杂志", SectionID = "1021418", SectionType = "0" });

            SectionGroup group8 = new SectionGroup("生活");
            group8.Add(new Section() { Title = "生活周刊", SectionID = "1057806", SectionType = "0" });
            group8.Add(new Section() { Title = "心灵咖啡", SectionID = "1399078", SectionType = "0" });
            group8.Add(new Section() { Title = "爱稀奇", SectionID = "1001422", SectionType = "0" });
            group8.Add(new Section() { Title = "悦旅行杂志", SectionID = "1352584", SectionType = "0" });

            SectionGroup group9 = new SectionGroup("美图");
            group9.Add(new Section() { Title = "Leica中文摄影杂志", SectionID = "1000220", SectionType = "0" });
            group9.Add(new Section() { Title = "摄影之友", SectionID = "1071254", SectionType = "0" });
            group9.Add(new Section() { Title = "米堆网", SectionID = "1295581", SectionType = "0" });
            group9.Add(new Section() { Title = "妹子图", SectionID = "1200289", SectionType = "0" });
            temp.Add(group1);
            temp.Add(group2);
            temp.Add(group3);
            temp.Add(group4);
            temp.Add(group5);
            temp.Add(group6);
            temp.Add(group7);
            temp.Add(group8);
            temp.Add(group9);

            // The indicator is started here and stopped only inside the dispatched callback, so it
            // stays visible until Groups has been assigned.
            GlobalIndicator.Instance.StartBusy("", true);
            UIDispatcher.Current.BeginInvoke(() =>
            {
                //先让用户界面向前走，在UI线程后台执行更新用户订阅列表的操作
                Groups = temp;
                GlobalIndicator.Instance.StopBusy();
            });
        }

        public void Reset()
        {
            // Clears the catalogue and notifies the view. Do not call IsSelectChanged or
            // InitializeUserSection again until InitializeInterestedSection has filled Groups once
            // more.
            Groups = null;
        }
    }
}
