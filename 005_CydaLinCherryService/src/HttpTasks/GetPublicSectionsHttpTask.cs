/*
 * Requests the public section list with the bundle's string form as the parameter. Every returned
 * section is marked as selected and the section with ID 1000002 is dropped. The resulting list is
 * cached under the user-section path before it is returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetPublicSectionsHttpTask : AsyncHttpTask<ObservableCollection<Section>>
    {
        private SectionPublicBundle param;

        public GetPublicSectionsHttpTask(SectionPublicBundle param)
            : base(Constants.Url_Public_Section)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override ObservableCollection<Section> GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            var rlt = JsonHelper.Deserialize<ObservableCollection<Section>>(value);
            if (rlt != null)
            {
                foreach (var item in rlt)
                {
                    item.IsSelect = true;
                }
                // Only the first section with that ID is removed; a second section with the same
                // ID would stay in the list.
                var excluded = rlt.FirstOrDefault(s => s.SectionID == "1000002");
                if (excluded != null)
                {
                    rlt.Remove(excluded);
                }
                // This writes the same cache key as GetUserSectionsHttpTask, so whichever task
                // completes last determines the cached list.
                StoreCache.Add(Constants.Path_User_Section, rlt);
                return rlt;
            }
            return null;
        }
    }
}
