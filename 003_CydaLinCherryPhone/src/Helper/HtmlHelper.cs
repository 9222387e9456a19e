/*
 * Declares callback signatures for download completed (with DLoadComplateEventArgs) and download
 * failed (plain EventArgs), plus an enum naming three screen resolutions.
 */
using HtmlAgilityPack;
using Microsoft.Phone.Info;
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using CydaLin.Cherry.Phone.Core;

namespace CydaLin.Cherry.Phone.Helper
{
    public delegate void DownLoadCompleted(object sender, DLoadComplateEventArgs e);
    public delegate void DownLoadFaild(object sender, System.EventArgs e);

    public enum Resolutions
    {
        WVGA,
        WXGA,
        HD720p,
    }
}
