/*
 * Carries the exception that stopped a task to Faulted handlers, whether a network error or a
 * parse failure.
 */
using System;

namespace CydaLin.Cherry.Service.Async
{
    public class FaultEventArgs : EventArgs
    {
        private Exception error;

        public FaultEventArgs(Exception error)
        {
            this.error = error;
        }

        public Exception Error
        {
            get
            {
                return this.error;
            }
        }
    }
}
