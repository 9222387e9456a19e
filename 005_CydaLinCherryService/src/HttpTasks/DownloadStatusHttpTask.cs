/*
 * Fetches the statuses for one section, parses them, and saves the parsed list to the file cache
 * before returning it. The download runs without the busy indicator.
 */
using System;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Caching;

namespace CydaLin.Cherry.Service.HttpTasks
{
    public class DownloadStatusHttpTask : AsyncHttpTask<ObservableCollection<Status>>
    {
        private StatusGetBundle param;

        public DownloadStatusHttpTask(StatusGetBundle param)
            : base(Constants.Url_Get_Status)
        {
            this.param = param;
        }

        protected override string GetParameter()
        {
            return this.param.ToString();
        }

        protected override ObservableCollection<Status> GetResult(string value)
        {
            if (String.IsNullOrEmpty(value))
                return null;
            ObservableCollection<Status> statuses = JsonHelper.Deserialize<ObservableCollection<Status>>(value);
            // The key is formatted from the section ID and type; ID 12 with type 3 is saved to
            // "Cherry/Statuses/Data/statuses_for_12_3". A failed cache write throws here and turns
            // the whole task into a fault, even though parsing succeeded.
            this.StoreCache.Add<ObservableCollection<Status>>(String.Format(Constants.Path_Statuses_For_Section, this.param.SectionID, this.param.SectionType), statuses);
            return statuses;
        }

        protected override Boolean IsLongRunning
        {
            get
            {
                return false;
            }
        }
    }
}
