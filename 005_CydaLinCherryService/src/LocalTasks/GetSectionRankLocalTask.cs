/*
 * Loads the cached section ranking by reading the file named by StoreKey and deserialising it into
 * a SectionRank. Both a failed read and a failed parse return null, so null means there is no
 * usable cached ranking.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using System;
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Service.Async;
    using Models;
    using Framework.Utils;

    public class GetSectionRankLocalTask : AsyncLocalTask<SectionRank>
    {
        public GetSectionRankLocalTask() : base(Constants.Path_Section_Rank)
        {
        }

        protected override SectionRank DoExecute()
        {
            try
            {
                string filename = StoreKey;

                string jsonPattern = IsolatedStorageFileUtils.ReadFile(filename);

                var cache = JsonHelper.Deserialize<SectionRank>(jsonPattern);


                return cache;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

}
