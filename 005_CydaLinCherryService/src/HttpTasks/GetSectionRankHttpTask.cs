/*
 * Requests section rankings using the bundle's string form as the parameter. A non-empty reply
 * other than the quoted "ok" is deserialized into a SectionRank, cached under the section-rank
 * path, then returned.
 */
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Framework.Utils;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetSectionRankHttpTask : AsyncHttpTask<SectionRank>
    {
        private GetSectionRankBundle param;

        public GetSectionRankHttpTask(GetSectionRankBundle param)
            : base(Constants.Url_Get_SectionRank)
        {
            this.param = param;
        }

        /// <summary>
        /// If the constructor was given a null bundle, this call throws NullReferenceException.
        /// </summary>
        protected override string GetParameter()
        {
            return param.ToString();
        }

        protected override SectionRank GetResult(string value)
        {
            // An empty reply and a bare quoted "ok" both yield null, so the caller gets no model
            // and the cache is left untouched.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (value == "\"ok\"")
            {
                return null;
            }

            SectionRank result = JsonHelper.Deserialize<SectionRank>(value);

            StoreCache.Add(Constants.Path_Section_Rank, result);

            return result;
        }
    }
}
