/*
 * Loads the cached section recommendations by reading the file named by StoreKey from isolated
 * storage and deserialising it into a SectionRecommend. Any exception, whether from the read or
 * the parse, returns null.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using System;
    using Async;
    using Models;
    using Framework.Utils;
    using CydaLin.Cherry.Framework.Phone;

    public class GetSectionRecommendLocalTask : AsyncLocalTask<SectionRecommend>
    {
        public GetSectionRecommendLocalTask()
            : base(Constants.Path_Section_Recommend)
        {
            
        }


        protected override SectionRecommend DoExecute()
        {
            try
            {
                string filename = StoreKey;

                string jsonPattern = IsolatedStorageFileUtils.ReadFile(filename);

                var cache = JsonHelper.Deserialize<SectionRecommend>(jsonPattern);

                return cache;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
