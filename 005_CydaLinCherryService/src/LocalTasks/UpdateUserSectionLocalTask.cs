/*
 * Toggles one section in the cached user section list: it loads an ObservableCollection<Section>
 * from StoreCache under StoreKey, removes the entry whose SectionID matches the given section or
 * adds the given section when none matches, then stores the collection back under the same key.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Service.LocalTasks
{
    /// <summary>
    /// 更新用户欲看/已看
    /// </summary>
    public class UpdateUserSectionLocalTask : AsyncLocalTask<bool>
    {
        private Section section;
        public UpdateUserSectionLocalTask(Section section)
            : base(Constants.Path_User_Section)
        {
            this.section = section;
        }

        protected override bool DoExecute()
        {
            ObservableCollection<Section> sectionsCache = StoreCache.Get<ObservableCollection<Section>>(StoreKey);
            // Nothing cached yet: start from an empty list, so the first run adds the section.
            if (sectionsCache == null)
                sectionsCache = new ObservableCollection<Section>();
            // Matching is by SectionID alone, so a cached entry with that ID is removed even if
            // its other fields differ.
            Section sec = sectionsCache.FirstOrDefault(s => s.SectionID == section.SectionID);
            if (sec != null)
                sectionsCache.Remove(sec);
            else
                sectionsCache.Add(section);
            StoreCache.Add(StoreKey, sectionsCache);
            return true;
        }

        protected override bool IsLongRunning
        {
            get { return false; }
        }
    }
}
