/*
 * Reads the raw text of the all-sections file named by StoreKey from isolated storage and returns
 * it unparsed. Any exception during the read gives an empty string, so a missing file and a failed
 * read look alike to the caller.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using System;
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Service.Async;
    using Models;
    using Framework.Utils;

    public class GetAllSectionsLocalTask : AsyncLocalTask<string>
    {
        public GetAllSectionsLocalTask() : base(Constants.Path_All_Section)
        {
        }

        protected override string DoExecute()
        {
            try
            {
                string filename = StoreKey;

                string jsonPattern = IsolatedStorageFileUtils.ReadFile(filename);
                return jsonPattern;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
