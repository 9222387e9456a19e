/*
 * Reads the section classification file named by StoreKey from isolated storage and returns its
 * raw text for the caller to parse. Any exception gives an empty string instead of throwing.
 */
namespace CydaLin.Cherry.Service.LocalTasks
{
    using System;
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Service.Async;
    using Models;
    using Framework.Utils;


    public class GetSectionClassifyLocalTask : AsyncLocalTask<string>
    {
        public GetSectionClassifyLocalTask() : base(Constants.Path_Section_Classify)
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
