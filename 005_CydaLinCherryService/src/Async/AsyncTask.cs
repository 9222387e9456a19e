using System;

namespace CydaLin.Cherry.Service.Async
{
    /// <summary>
    /// Represents an operation that executes asynchronously.
    /// This class is the base class for all async tasks.
    /// </summary>
    /// <typeparam name="TResult">The specific type of result. Pass System.Object if no result is needed.</typeparam>
    public abstract class AsyncTask<TResult>
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event EventHandler<FaultEventArgs> Faulted = delegate { };
        public event EventHandler<CompleteEventArgs<TResult>> Completed = delegate { };
        public event EventHandler<CancelEventArgs> Canceled = delegate { };

        /// <summary>
        /// Subclasses set these flags themselves; this class never resets them.
        /// </summary>
        protected bool isFaulted;
        public bool IsFaulted
        {
            get
            {
                return isFaulted;
            }
        }

        protected bool isCompleted;
        public bool IsCompleted
        {
            get
            {
                return isCompleted;
            }
        }

        protected bool isCanceled;
        public bool IsCanceled
        {
            get
            {
                return isCanceled;
            }
        }

        /// <summary>
        /// When true, subclasses show the global busy indicator while the task runs. Override it to
        /// return false for silent background calls.
        /// </summary>
        protected virtual bool IsLongRunning
        {
            get
            {
                return true;
            }
        }

        //Used to raise the Faulted event
        protected void OnFault(FaultEventArgs args)
        {
            this.Faulted(this,args);
        }

        //Used to raise the Completed event
        protected void OnCompleted(CompleteEventArgs<TResult> args)
        {
            this.Completed(this,args);
        }

        //Used to raise the Canceled event
        protected void OnCanceled(CancelEventArgs args)
        {
            this.Canceled(this,args);
        }

        /// <summary>
        /// Subclasses report the outcome only through Faulted, Completed or Canceled.
        /// </summary>
        public abstract void Execute();

        public abstract void Cancel();
    }
}
