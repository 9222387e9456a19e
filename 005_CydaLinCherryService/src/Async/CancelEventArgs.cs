/*
 * Event data for Canceled; it carries no fields.
 */
using System;

namespace CydaLin.Cherry.Service.Async
{
    public class CancelEventArgs : EventArgs
    {
        public CancelEventArgs()
        {
        }
    }
}
