/*
 * Loads images for display from either the app's isolated storage or over HTTP, with at most five
 * loads running at once. DownLoad ignores a task whose equal is already pending. Otherwise it
 * starts the task or pushes it on a waiting stack, so the most recently queued task runs next.
 * Each running task works on a thread-pool thread, and HTTP results are also saved to isolated
 * storage. The bitmap is decoded and the task's events are raised on the UI dispatcher. Finishing
 * a task calls GoNextTask, which frees its slot and starts a waiting task; one lock guards the
 * task collections and another serializes all isolated storage access.
 */
using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows.Threading;
using CydaLin.Cherry.Service;

namespace CydaLin.Cherry.Phone.Helper
{
    /// <summary>
    /// Carries the decoded bitmap handed to a task's Complated handlers.
    /// </summary>
    public class DLoadComplateEventArgs : EventArgs
    {
        public BitmapImage DLoadSource { get; set; }

    }

    public class ImageTask
    {
        /// <summary>
        /// Each task gets a fresh GUID as ID, and the store fields start empty rather than null,
        /// which Equals depends on when it calls Equals on them.
        /// </summary>
        public ImageTask()
        {
            ID = Guid.NewGuid().ToString();
            StoreUrl = string.Empty;
            StoreDictionary = string.Empty;
        }

        public string ID { get; private set; }

        public object State { get; set; }

        /// <summary>
        /// Either an isolated storage path or an HTTP address; ImageHelper.IsLocalImage decides
        /// which path loads it.
        /// </summary>
        public string DownLoadUrl { get; set; }

        /// <summary>
        /// Folder in isolated storage where an HTTP download is saved under a new GUID file name;
        /// it wins over StoreUrl when both are set.
        /// </summary>
        public string StoreDictionary { get; set; }
        
        /// <summary>
        /// Exact isolated storage path used when StoreDictionary is empty; after a load it is
        /// overwritten with the path the image was read from or written to.
        /// </summary>
        public string StoreUrl { get; set; }

        public int Degree { get; set; }

        public event DownLoadCompleted Complated;

        public event DownLoadFaild Faild;

        /// <summary>
        /// Handlers run on the calling thread; this loader calls it, and OnFaild, only from inside
        /// a UI dispatcher callback.
        /// </summary>
        public void OnComplated(DLoadComplateEventArgs e)
        {
            if (Complated != null)
            {
                Complated(this, e);
            }
        }

        public void OnFaild()
        {
            if (Faild != null)
            {
                Faild(this, new EventArgs());
            }
        }

        /// <summary>
        /// Two tasks match when they share DownLoadUrl and either StoreDictionary or StoreUrl.
        /// Because both store fields default to empty, task A with folder "thumbs" and task B with
        /// folder "large", for the same URL and with no StoreUrl, are equal through their empty
        /// StoreUrl.
        /// </summary>
        public override bool Equals(object obj)
        {
            var task = obj as ImageTask;
            if (task != null && 
                task.DownLoadUrl.Equals(DownLoadUrl)) {
                if (task.StoreDictionary.Equals(StoreDictionary) ||
                    task.StoreUrl.Equals(StoreUrl))
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    
    
    /// <summary>
    /// Pairs the web request with its task so the response callback can recover both from
    /// IAsyncResult.AsyncState.
    /// </summary>
    public class RequestState
    {
        public WebRequest Request { get; set; }

        public ImageTask Task { get; set; }
    }
    
    public class ImageDLoader
    {
        /// <summary>
        /// Limit on entries in downloadingTask, checked by CanAddRequest.
        /// </summary>
        private const int MaxCount = 5;

        /// <summary>
        /// Tasks waiting for a free slot; as a stack, the task pushed last is started first.
        /// </summary>
        private static Stack<ImageTask> waitingTask;

        /// <summary>
        /// Tasks currently loading; only GoNextTask removes entries.
        /// </summary>
        private static List<ImageTask> downloadingTask;

        /// <summary>
        /// Guards both waitingTask and downloadingTask.
        /// </summary>
        private static readonly object syncTaskLock = new object();

        /// <summary>
        /// Serializes isolated storage reads and writes made from thread-pool threads.
        /// </summary>
        private static readonly object syncIsolate = new object();

        static ImageDLoader() {
            waitingTask = new Stack<ImageTask>();

            downloadingTask = new List<ImageTask>();
        }



        private static ImageTask GetTask(string id)
        {
            ImageTask task = null;  
            return task;
        }

        /// <summary>
        /// Searches running tasks first, then waiting ones, and returns the stored instance rather
        /// than the argument, or null. A caller whose DownLoad call was ignored as a duplicate can
        /// subscribe to the returned task's events instead.
        /// </summary>
        public static ImageTask GetTask(ImageTask task)
        {
            lock (syncTaskLock)
            {
                var current = downloadingTask.FirstOrDefault(item => item.Equals(task));
                if (current == null)
                {
                    current = waitingTask.FirstOrDefault(item => item.Equals(task));
                }
                return current;
            }
        }

        public static void DownLoad(ImageTask task)
        {
            lock (syncTaskLock)
            {
                if (string.IsNullOrEmpty(task.DownLoadUrl))
                {
                    return;
                }

                // An equal pending task makes this call a no-op, so the new task's own Complated
                // and Faild handlers never run.
                var check = downloadingTask.FirstOrDefault(item => item.Equals(task));

                if (check != null)
                {
                    return;
                }

                check = waitingTask.FirstOrDefault(item => item.Equals(task));
                if (check != null)
                {
                    return;
                }

                // With fewer than five tasks running the new one starts at once; otherwise it
                // waits on the stack.
                if (CanAddRequest())
                {
                    downloadingTask.Add(task);
                    ExecuteTask(task);
                } else
                {
                    waitingTask.Push(task);
                }
            }
        }

        /// <summary>
        /// Reads downloadingTask without locking, so callers must already hold syncTaskLock, as
        /// DownLoad and GoNextTask do.
        /// </summary>
        private static bool CanAddRequest()
        {
            if (downloadingTask.Count >= MaxCount)
            {
                return false;
            }
            return true;
        }

        
        /// <summary>
        /// Empties the waiting stack only: running tasks continue and raise their events, while the
        /// dropped tasks never raise Complated or Faild.
        /// </summary>
        public static void ClearTask(int degree = 0)
        {
            lock (syncTaskLock)
            {
                
                waitingTask.Clear();
            }
        }

        /// <summary>
        /// Chooses the isolated storage or HTTP path on a thread-pool thread, so DownLoad returns
        /// without waiting for the load.
        /// </summary>
        private static void ExecuteTask(ImageTask task)
        {
            ThreadPool.QueueUserWorkItem(obj =>
            {
                if (ImageHelper.IsLocalImage(task.DownLoadUrl))
                {
                    ExecuteLocalTask(task);
                } else
                {
                    ExecuteHttpTask(task);
                }
            });
            
        }

        /// <summary>
        /// Reads the whole file into memory while holding syncIsolate, then passes the bytes to the
        /// UI dispatcher, where the BitmapImage has to be created.
        /// </summary>
        private static void ExecuteLocalTask(ImageTask task)
        {
            lock (syncIsolate) {
                try
                {
                    using (IsolatedStorageFile file = 
                                    IsolatedStorageFile.GetUserStoreForApplication())
                    {
                            // A missing file ends the task through GoNextTask without raising
                            // Complated or Faild.
                            if (!string.IsNullOrEmpty(task.DownLoadUrl) &&
                                file.FileExists(task.DownLoadUrl))
                            {
                                using (IsolatedStorageFileStream stream = 
                                        file.OpenFile(task.DownLoadUrl, FileMode.Open, FileAccess.Read))
                                {
                                    MemoryStream memStream = new MemoryStream();
                                    stream.CopyTo(memStream);
                                    memStream.Position = 0;
                                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                                    {
                                        try {
                                            BitmapImage image = new BitmapImage();
                                            image.SetSource(memStream);
                                            // Records where the image came from: for
                                            // "cache/a.png", StoreDictionary becomes "cache",
                                            // while a path without '/' leaves StoreDictionary as
                                            // it was.
                                            task.StoreUrl = task.DownLoadUrl;
                                            if (task.StoreUrl.IndexOf('/') != -1)
                                            {
                                                task.StoreDictionary = task.StoreUrl.Substring(0,
                                                    task.StoreUrl.LastIndexOf('/'));
                                            }
                                            task.OnComplated(new DLoadComplateEventArgs() { DLoadSource = image });
                                        } catch (Exception e)
                                        {
                                            
                                        }finally
                                        {
                                            // Runs after the handlers, so the slot is released
                                            // even when decoding or a handler throws, and that
                                            // error is swallowed.
                                            GoNextTask(task);
                                        }
                                       
                                    });
                                }
                            } else
                            {
                                GoNextTask(task);
                            }
                       
                    }
                }
                catch (Exception e)
                {
                    // A storage error also frees the slot, again with no event raised.
                    GoNextTask(task);
                }
            }
        }

        /// <summary>
        /// List.Remove matches by ImageTask.Equals, so it drops the first running entry equal to
        /// the finished task. At most one waiting task, the most recently pushed, is started for
        /// each finished one.
        /// </summary>
        private static void GoNextTask(ImageTask currentTask)
        {
            lock (syncTaskLock)
            {
                downloadingTask.Remove(currentTask);
                if (CanAddRequest() && waitingTask.Count > 0)
                {
                    var task = waitingTask.Pop();
                    downloadingTask.Add(task);
                    ExecuteTask(task);
                }
            }
        }

        private static void ExecuteHttpTask(ImageTask task)
        {
            // Starts an asynchronous GET request whose outcome is handled in GetResponseCallback,
            // with the task carried along in RequestState.
            var request = WebRequest.Create(task.DownLoadUrl) as HttpWebRequest;
            RequestState state = new RequestState()
            {
                Request = request,
                Task = task
            };
            // Every request carries the same fixed Referer header.
            request.Headers[HttpRequestHeader.Referer] = "www.cydalin.com";
            try {

                request.BeginGetResponse(new AsyncCallback((result) =>
                {
                    GetResponseCallback(result);
                }), state);

            } catch(Exception e) {

            }

        }

        

        /// <summary>
        /// Runs on a background thread when the response arrives. Only status 200 saves and shows
        /// the image; any other status ends the task with neither event raised. Exceptions,
        /// including a failed EndGetResponse, raise Faild on the UI dispatcher, and the finally
        /// block releases the slot.
        /// </summary>
        private static void GetResponseCallback(IAsyncResult result)
        {
            
            RequestState state = result.AsyncState as RequestState;
            var task = state.Task;
            var request = state.Request as HttpWebRequest; 
            try
            {
                var response = request.EndGetResponse(result) as HttpWebResponse;
                if (response != null)
                {
                    if ((int)response.StatusCode == 200)
                    {
                        var stream = response.GetResponseStream();
                        
                    using (stream) {
                            string fileName = "";
                            // Chooses the save path. A folder gives a new name, folder plus
                            // separator plus a GUID plus ".jpg", on every download. An explicit
                            // StoreUrl is reused and its folder recorded. With neither set, the
                            // name stays empty and nothing is written.
                            if (!string.IsNullOrEmpty(task.StoreDictionary)) {
                                fileName = task.StoreDictionary + Constants.DirectorySeparatorChar + Guid.NewGuid().ToString() + ".jpg";
                            } else if (!string.IsNullOrEmpty(task.StoreUrl))
                            {
                                fileName = task.StoreUrl;
                                if (task.StoreUrl.IndexOf('/') != -1) {
                                    task.StoreDictionary = task.StoreUrl.Substring(0, task.StoreUrl.LastIndexOf('/'));
                                }
                            }
                            // The same memory stream is written to storage, rewound and then
                            // decoded.
                            var memStream = NetStreamToMemory(stream);
                            // The save result is ignored, so decoding goes ahead even if writing
                            // failed; if NetStreamToMemory returned null, the next line throws and
                            // the outer catch raises Faild.
                            MemStreamToIsolate(memStream, fileName);
                            memStream.Position = 0;
                            // From here the task's StoreUrl is the file actually written, and
                            // later Equals checks compare against it.
                            task.StoreUrl  = fileName;
                            // Decoding and Complated run on the UI thread; a decode error is
                            // swallowed, so a corrupt image raises neither event.
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                try
                                {
                                    
                                    BitmapImage image = new BitmapImage();
                                    image.SetSource(memStream);
                                    task.OnComplated(new DLoadComplateEventArgs() { DLoadSource = image });
                                }
                                catch (Exception e)
                                {
                                    
                                }
                            });
                        }	
                    }
                }
            } catch (Exception e)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    task.OnFaild();
                });
            } finally
            {
                GoNextTask(task);
            }
        }

        /// <summary>
        /// Copies the response into a MemoryStream in 1024-byte chunks until Read returns zero,
        /// closes the source and rewinds the copy to position 0. A null input, or a read error
        /// after closing the source, gives null.
        /// </summary>
        private static Stream NetStreamToMemory(Stream _stream)
        {
            if (_stream == null) return null;
            try
            {
                MemoryStream newStream = new MemoryStream();
                bool hasNext = true;
                while (hasNext)
                {
                    byte[] bytes = new byte[1024];
                    int real = _stream.Read(bytes, 0, 1024);
                    newStream.Write(bytes, 0, real);
                    if (real <= 0)
                    {
                        hasNext = false;
                        break;
                    }

                }
                _stream.Close();
                newStream.Position = 0;
                return newStream;
            }
            catch (Exception ee)
            {
                _stream.Close();
                return null;
            }


        }

        /// <summary>
        /// Returns false for a null stream, an empty name or any storage error, and true once the
        /// file is written; FileMode.Create replaces an existing file with that name.
        /// </summary>
        private static bool MemStreamToIsolate(Stream stream, string fileName)
        {
          
            if (stream == null || string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            try
            {
                
                stream.Position = 0;
                lock (syncIsolate)
                {
                    using (IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        //创建缓存图片文件夹目录
                        if (fileName.LastIndexOf('/') != -1)
                        {
                            // Only the part before the last '/' is created, so "a/b/c.jpg" needs
                            // "a/b", while a name without '/' goes in the store root.
                            string dir = fileName.Substring(0, fileName.LastIndexOf('/'));
                            if (!file.DirectoryExists(dir))
                            {
                                file.CreateDirectory(dir);
                            }
                        }


                        using (IsolatedStorageFileStream memAppIso = file.OpenFile(fileName, FileMode.Create))
                        {
                            bool hasNext = true;
                            while (hasNext)
                            {
                                byte[] bytes = new byte[1024];
                                int real = stream.Read(bytes, 0, 1024);

                                memAppIso.Write(bytes, 0, real);
                                // Stops at the first read shorter than 1024 bytes, which for a
                                // MemoryStream is the end: a 2500-byte image is written as 1024,
                                // 1024 and 452 bytes, while a 2048-byte one takes a third read
                                // that returns and writes 0 bytes.
                                if (real < 1024)
                                {
                                    hasNext = false;
                                    break;
                                }
                            }
                        }
                    }

                }
                return true;
            }
            catch (Exception ee)
            {
                
                return false;
            }


        }
    }
}
