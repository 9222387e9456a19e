/*
 * Fetches the section categories, parses them as ShowAllSection to save in the file cache, and
 * returns the raw JSON text, not the object.
 */
using System;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Caching;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class GetSectionClassifyHttpTask : AsyncHttpTask<String>
    {
        private GetSectionClassifyBundle param;

        public GetSectionClassifyHttpTask(GetSectionClassifyBundle param) : base(Constants.Url_Get_SectionClassify)
        {
            this.param = param;
        }
        protected override String GetParameter()
        {
            return param.ToString();
        }



        protected override String GetResult(String value)
        {
            if (String.IsNullOrEmpty(value))
                return String.Empty;
            // The literal reply "ok", with its quotes, carries no data and yields an empty string,
            // like an empty reply; nothing is cached in either case.
            if (value == "\"ok\"")
                return String.Empty;
            // Parsing happens before caching, so a malformed reply faults the task and leaves the
            // previous cached copy in place.
            ShowAllSection result = JsonHelper.Deserialize<ShowAllSection>(value);
            this.StoreCache.Add<ShowAllSection>(Constants.Path_Section_Classify, result);
            return (value);
        }
    }
}
