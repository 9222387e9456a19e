/*
 * Holds the account and the favorite id list to sync, both marked required. IDList is one string,
 * not a collection.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SyncFavoriteBundle:BundleBase
    {
        [Description("cydalinaccount",IsRequired=true)]
        public string CydaLinAccount
        {
            get;
            set;
        }
        [Description("idlist",IsRequired=true)]
        public string IDList
        {
            get;
            set;
        }
    }
}
