/*
 * Event data that carries one message string, set in the constructor and read-only afterwards.
 */
using System;

namespace CydaLin.Cherry.Framework
{
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
