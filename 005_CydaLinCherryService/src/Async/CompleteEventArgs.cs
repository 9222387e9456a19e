/*
 * Carries a finished task's parsed result to Completed handlers; it cannot be changed after
 * construction.
 */
using System;

namespace CydaLin.Cherry.Service.Async
{
    public class CompleteEventArgs<T> : EventArgs
    {
        private T result;

        public CompleteEventArgs(T result)
        {
            this.result = result;
        }

        public T Result
        {
            get
            {
                return this.result;
            }
        }
    }
}
