/*
 * Fetches the full section list. The bundle's string form is the request parameter. The JSON reply
 * is reshaped into a cached ShowAllSection, but the task returns the raw reply text itself.
 */
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetAllSectionsHttpTask : AsyncHttpTask<string>
    {
        private SectionShowAllBundle param;

        public GetAllSectionsHttpTask(SectionShowAllBundle param)
            : base(Constants.Url_Show_All_Section)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override string GetResult(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            // A reply of exactly the quoted JSON string ok returns string.Empty and caches
            // nothing, which callers can tell apart from the null given for an empty reply.
            if (value == "\"ok\"")
            {
                return string.Empty;
            }
            var rlt = JsonHelper.Deserialize<ShowAllSection>(value);
            if (rlt != null)
            {
                var rltTemp = new ShowAllSection
                {
                    SectionVersion = rlt.SectionVersion,
                    Data = new ObservableCollection<Section>()
                };
                if (rlt.Data != null)
                {
                    Section otherSection = null;
                    // One pass: a section with the first title literal is kept aside, and if
                    // several match the last one wins. Each subsection of a section with the
                    // second title is appended in order.
                    for (int i = 0; i < rlt.Data.Count; i++)
                    {
                        if (rlt.Data[i].Title == "自定义")
                        {
                            otherSection = rlt.Data[i];
                        }
                        else if (rlt.Data[i].Title == "鲜果推荐")
                        {
                            for (int k = 0; k < rlt.Data[i].SubSections.Count; k++)
                            {
                                rltTemp.Data.Add(rlt.Data[i].SubSections[k]);
                            }
                        }
                    }
                    // The kept section goes last, after all appended subsections; if no title
                    // matched, null is appended.
                    rltTemp.Data.Add(otherSection);
                }
                StoreCache.Add(Constants.Path_All_Section, rltTemp);
            }
            return value;
        }
    }
}
