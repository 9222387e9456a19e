/*
 * Fetches recommended sections, saves the parsed object to the file cache, and returns it.
 */
using System;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Caching;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetSectionRecommendHttpTask : AsyncHttpTask<SectionRecommend>
    {
        private GetSectionRecommendBundle param;

        public GetSectionRecommendHttpTask(GetSectionRecommendBundle param) : base(Constants.Url_Get_SectionRecommend)
        {
            this.param = param;
        }
        protected override String GetParameter()
        {
            return param.ToString();
        }


        protected override SectionRecommend GetResult(String value)
        {
            if (String.IsNullOrEmpty(value))
                return null;
            // An empty reply and the quoted reply "ok" both complete with null and write nothing
            // to the cache.
            if (value == "\"ok\"")
                return null;
            SectionRecommend result = JsonHelper.Deserialize<SectionRecommend>(value);
            // Each successful fetch overwrites the single cached copy at
            // Constants.Path_Section_Recommend.
            this.StoreCache.Add<SectionRecommend>(Constants.Path_Section_Recommend, result);
            return result;
        }
    }
}
