/*
 * Plain data holder that pairs a third-party bind type with a title and an image URL; these
 * auto-properties add no logic beyond what ModelBase<ShareItem> supplies.
 */
using System;
using Microsoft.Phone.Shell;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Phone.ViewModels;
using CydaLin.Cherry.Service.Async;
using CydaLin.Cherry.Service.HttpTasks;
using CydaLin.Cherry.Service.Models;
using CydaLin.Cherry.Service.Params;
using CydaLin.Cherry.Service.Settings;

namespace CydaLin.Cherry.Phone.Models
{
    public class ShareItem : ModelBase<ShareItem>
    {

        public ThirdPartyBindType Type { get; set; }

        public string Title { get; set; }

        public string ImageUrl { get; set; }
    }
}
