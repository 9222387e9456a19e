/*
 * Declares two enums, a three-step log severity and four exit cases; no other types or members are
 * defined in this namespace block.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Windows.Threading;
using Microsoft.Phone.Shell;
using System.Windows;

namespace CydaLin.Cherry.Framework.Utils
{
    public enum Level
    {
        Info,
        Warn,
        Fatal
    };

    public enum ExitCase
    {
        Normal,
        Deactivated,
        Exception,
        Ex_Happend
    }
}
