/*
 * Fetches reader folders and wraps them in a ReaderResult, which pairs the folders with a status.
 */
using System;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Caching;

namespace CydaLin.Cherry.Service.HttpTasks
{
    /// <summary>
    /// Folders is null unless a reply was parsed, so check Error first and still guard Folders
    /// against null.
    /// </summary>
    public class ReaderResult
    {
        public ObservableCollection<Folder> Folders;
        public XGErrorStatus Error;
    }
    public class GetReaderSectionTask:AsyncHttpTask<ReaderResult>
    {
        private GetReaderFoldersBundle bundle;

        public GetReaderSectionTask(GetReaderFoldersBundle bundle)
            : base(bundle.IsCydaLin? Constants.Url_Get_SectionCydaLinReader:Constants.Url_Get_SectionGoogleReader)
        {
            this.bundle = bundle;
        }

        protected override string GetParameter()
        {
            return bundle.ToString();
        }

        protected override ReaderResult GetResult(string value)
        {
            // An empty reply is reported as Success with no folders.
            if (String.IsNullOrEmpty(value))
                return new ReaderResult() { Error = XGErrorStatus.Success }; 
            // The error codes are matched as exact text, so the code must appear quoted and with
            // no spaces around the colon, as in "error_code":"10001"; 10001 maps to Expired and
            // 10003 maps to Others.
            if (value.Contains("\"error_code\":\"10001\""))
            {
                return new ReaderResult() { Error = XGErrorStatus.Expired};
            }
            if (value.Contains("\"error_code\":\"10003\""))
            {
                return new ReaderResult() { Error = XGErrorStatus.Others };
            }
            ObservableCollection<Folder> results = JsonHelper.Deserialize<ObservableCollection<Folder>>(value);
            return new ReaderResult() { Folders = results ,Error=XGErrorStatus.Success};
        }
    }
}
