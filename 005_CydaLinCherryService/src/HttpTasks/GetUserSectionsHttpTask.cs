/*
 * Requests the current user's sections with the bundle's string form as the parameter and marks
 * each as selected. It removes the section with ID 1000002 and caches the list under the
 * user-section path before returning it.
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
    public class GetUserSectionsHttpTask : AsyncHttpTask<ObservableCollection<Section>>
    {
        private SectionCurrentUserBundle param;

        public GetUserSectionsHttpTask(SectionCurrentUserBundle param)
            : base(Constants.Url_Current_User_Section)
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
            // This body matches GetPublicSectionsHttpTask step for step, with only the endpoint
            // and bundle type differing, so both tasks leave the cache in the same shape.
            var rlt = JsonHelper.Deserialize<ObservableCollection<Section>>(value);
            if (rlt != null)
            {
                foreach (var item in rlt)
                {
                    item.IsSelect = true;
                }
                var excluded = rlt.FirstOrDefault(s => s.SectionID == "1000002");
                if (excluded != null)
                {
                    rlt.Remove(excluded);
                }
                StoreCache.Add(Constants.Path_User_Section, rlt);
                return rlt;
            }
            // A reply that deserializes to null returns null and leaves the cache untouched.
            return null;
        }
    }
}
