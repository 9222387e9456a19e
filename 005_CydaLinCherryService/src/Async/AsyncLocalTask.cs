/*
 * Runs a subclass's DoExecute on a BackgroundWorker and reports the outcome through the inherited
 * completed, canceled and fault events. The constructor wires the worker handlers once. Execute
 * starts the worker, showing the global busy indicator for long-running tasks. The completion
 * handler stops that indicator and raises Completed unless Cancel came first. Subclasses get
 * StoreKey and a file-policy cache for their work.
 */
using System;
using System.ComponentModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Service.Caching;

namespace CydaLin.Cherry.Service.Async
{
    /*
     * Represents an operation that doesn't require Internet access.
     * AsyncLocalTask run in the background thread.
     */
    public abstract class AsyncLocalTask<TResult> : AsyncTask<TResult>
    {
        private String storeKey;
        private BackgroundWorker worker;
        private ICache storeCache;

        private TResult result;

        protected abstract TResult DoExecute();

        public AsyncLocalTask(String storeKey)
        {
            this.storeKey = storeKey;

            this.storeCache = Cache.GetCache(CachePolicy.File);
            this.worker = new BackgroundWorker();
            this.worker.DoWork += delegate(object obj, DoWorkEventArgs e)
            {
                // The result is kept in a field because DoWork runs off the calling thread; the
                // completion handler reads it afterwards.
                this.result = this.DoExecute();

            };
            this.worker.RunWorkerCompleted += delegate(object obj, RunWorkerCompletedEventArgs e)
            {
                if (this.IsLongRunning)
                    GlobalIndicator.Instance.StopBusy();
                // Cancel has raised Canceled already, so a cancelled run ends here.
                if (this.isCanceled)
                    return;
                else
                {
                    this.isCompleted = true;
                    this.OnCompleted(new CompleteEventArgs<TResult>(this.result));
                }
            };
        }

        public override void Cancel()
        {
            // The worker is not stopped, so DoExecute still runs to its end; only the completion
            // handler's report is dropped.
            this.isCanceled = true;
            this.OnCanceled(new CancelEventArgs());
        }

        public override void Execute()
        {
            try
            {
                if (this.IsLongRunning)
                    GlobalIndicator.Instance.StartBusy("", true);
                // BackgroundWorker throws InvalidOperationException while already busy, so calling
                // Execute again before completion raises Fault instead.
                this.worker.RunWorkerAsync();
            }
            catch (Exception e)
            {
                this.isFaulted = true;
                this.OnFault(new FaultEventArgs(e));
            }
        }

        protected String StoreKey
        {
            get
            {
                return storeKey;
            }
        }

        protected ICache StoreCache
        {
            get
            {
                return storeCache;
            }
        }
    }
}
