/*
 * Buffers user behaviour records (time spent reading an article or staying in a section) and sends
 * them in batches of five. Each Add method appends a record and then calls CleanUp. Once the
 * buffer holds five or more, CleanUp copies the records, empties the buffer and encodes the batch
 * as JSON and then Base64. It then sends the batch over HTTP, or writes it to a text file in
 * isolated storage when no network is available. UploadBehavior later sends each saved file and
 * deletes it once its request completes.
 */
using Microsoft.Phone.Info;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Params;

namespace CydaLin.Cherry.Phone.Core
{
    public class BehaviorContext
    {
        /// <summary>
        /// Pending records that have not yet been encoded; CleanUp empties the list whenever it
        /// reaches capacityCount.
        /// </summary>
        private List<BehaviorItem> items = new List<BehaviorItem>();

        /// <summary>
        /// Batch size; for example, the fifth Add call triggers a flush of five records.
        /// </summary>
        private const int capacityCount = 5;

        /// <summary>
        /// Records an article read with type "0", storing the start and end time strings as given.
        /// </summary>
        public void AddArticleBehavior(string seciontId, string sectionType, string articleId, string starttime, string endtime)
        {
            BehaviorItem item = new BehaviorItem()
            {
                SectionID = seciontId,
                SectionType = sectionType,
                ArticleID = articleId,
                Type = "0",
                StartTime = starttime,
                EndTime = endtime
            };

            items.Add(item);
            CleanUp();
        }

        /// <summary>
        /// Records a section stay with type "1"; ArticleID and EndTime stay unset for this kind of
        /// record.
        /// </summary>
        public void AddSectionBehavior(string seciontId, string sectionType, string starttime)
        {
            BehaviorItem item = new BehaviorItem()
            {
                SectionID = seciontId,
                SectionType = sectionType,
                Type = "1",
                StartTime = starttime
            };

            items.Add(item);
            CleanUp();
        }

        public bool IsCapacity
        {
            get
            {
                // Capacity is reached at five items or more; a flush empties the list as it starts.
                if (items.Count < capacityCount)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Public, so callers can invoke it directly; below capacity it does nothing.
        /// </summary>
        public void CleanUp()
        {
            if (IsCapacity)
            {
                // The copy lets the list be cleared at once while the encoded batch stays
                // independent of later Add calls.
                var batch = new List<BehaviorItem>(items);
                items.Clear();
                // Encoded before the network check so that both branches carry the same payload.
                var inputString = ConverToBase64(batch);

                //网络正常则直接上传，否则保存到本地
                if (PhoneInfoHelper.IsNetworkAvailable())
                {
                    UploadSingle(inputString, () =>
                    {
                        // The list was emptied when the upload started; only the sent batch is
                        // released here, so items added in between stay buffered.
                        batch.Clear();
                    });
                }
                else
                {
                    SaveToLocal(inputString, () =>
                    {
                        // Likewise only the written batch is released after the background write finishes.
                        batch.Clear();
                    });
                }
            }
        }

        /// <summary>
        /// Works on a background worker so that reading storage does not block the caller.
        /// </summary>
        public void UploadBehavior()
        {
            var bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += (sender, e) =>
            {
                string[] allFiles = IsolatedStorageFileUtils.GetAllFiles(Constants.BehaviorsDir + Constants.DirectorySeparatorChar, "*");
                foreach (string file in allFiles)
                {
                    // The names returned above are joined to the directory here to form full
                    // paths.
                    string fileName = Constants.BehaviorsDir + Constants.DirectorySeparatorChar + file;
                    string content = IsolatedStorageFileUtils.ReadFile(fileName);

                    // The saved content is already Base64, so it is sent unchanged; the file is
                    // deleted only when the request raises Completed, so a file whose request
                    // never completes remains for the next call.
                    UploadSingle(content, () =>
                    {
                        IsolatedStorageFileUtils.DeleteFile(fileName);
                    });
                }
            };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Wraps the payload with the OS version and the device name and manufacturer; the account
        /// field is filled only when a user is logged on.
        /// </summary>
        private void UploadSingle(string content, Action callback)
        {
            //进行上传
            var bundle = new BehaviorCollectBundle()
            {
                BehaviorList = content,
                SysVersion = Environment.OSVersion.Version.ToString(),
                DeviceModel = DeviceStatus.DeviceName + " " + DeviceStatus.DeviceManufacturer
            };
            if (App.Settings.IsLoggedOn)
            {
                bundle.CydaLinAccount = App.Settings.Account.SectionID;
            }
            var httpTask = new BehaviorCollectHttpTask(bundle);
            // Whether Completed is also raised on failure depends on the HTTP task.
            httpTask.Completed += (sender, e) =>
            {
                callback();
            };
            httpTask.Execute();
        }

        private void SaveToLocal(string content, Action callback)
        {
            var bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += (sender, e) =>
            {
                // A new GUID gives each offline batch its own file, so no batch overwrites
                // another.
                string file = Constants.BehaviorsDir + Constants.DirectorySeparatorChar + Guid.NewGuid() + ".txt";
                IsolatedStorageFileUtils.WriteTo(System.Text.Encoding.UTF8.GetBytes(content), "text/plain", file);
            };
            // The callback runs only after the background write has finished.
            bw.RunWorkerCompleted += (sender, e) =>
            {
                callback();
            };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Produces the same Base64 string that is either uploaded directly or saved for
        /// UploadBehavior.
        /// </summary>
        private string ConverToBase64(List<BehaviorItem> list)
        {
            string json = JsonHelper.Serialize(list);
            return TextUtils.ToBase64String(json);
        }
    }

    /// <summary>
    /// 每一条行为记录，表示阅读某一篇文章或者在某一个分类下的停留
    /// </summary>
    [DataContract]
    public class BehaviorItem
    {
        //从程序开启到记录产生时间差
        [DataMember(Name = "starttime")]
        public string StartTime { get; set; }

        //从程序开启到结束记录时间差
        [DataMember(Name = "endtime")]
        public string EndTime { get; set; }

        //文章id
        [DataMember(Name = "articleId")]
        public string ArticleID { get; set; }

        //区域类型
        [DataMember(Name = "sectiontype")]
        public string SectionType { get; set; }

        //区域id
        [DataMember(Name = "sectionid")]
        public string SectionID { get; set; }

        //行为类型 0,文章 1,区域
        [DataMember(Name = "type")]
        public string Type { get; set; }
    }
}
