/*
 * Requests reader folders with the bundle's string form as the parameter and deserializes the JSON
 * reply into a Folder collection.
 */
namespace CydaLin.Cherry.Service.HttpTasks
{
    using System.Collections.ObjectModel;
    using CydaLin.Cherry.Framework.Phone;
    using CydaLin.Cherry.Framework.Utils;
    using CydaLin.Cherry.Service;
    using CydaLin.Cherry.Service.Async;
    using CydaLin.Cherry.Service.Models;
    using CydaLin.Cherry.Service.Params;

    public class GetReaderFolderHttpTask : AsyncHttpTask<ObservableCollection<Folder>>
    {
        private GetReaderFoldersBundle bundle;

        public GetReaderFolderHttpTask(GetReaderFoldersBundle bundle)
            : base(Constants.Url_Get_Reader_Folders)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override ObservableCollection<Folder> GetResult(string value)
        {
            // Unlike most tasks here, an empty reply yields an empty collection instead of null. A
            // reply that deserializes to null is still returned as null.
            if (string.IsNullOrEmpty(value))
            {
                return new ObservableCollection<Folder>();
            }
            ObservableCollection<Folder> rlt = JsonHelper.Deserialize<ObservableCollection<Folder>>(value);
            return rlt;
        }
    }
}
