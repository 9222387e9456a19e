/*
 * All three keys, cydalinaccount, idlist and sectionversion, are required, so Concat writes each
 * one even when null, e.g. as "idlist=" with nothing after it.
 */
using CydaLin.Cherry.Framework.Common;

namespace CydaLin.Cherry.Service.Params
{
    public class SyncSectionBundle : BundleBase
    {
        //鲜果社区账号昵称
        [Description("cydalinaccount", IsRequired = true)]
        public string CydaLinAccount { get; set; }

        //订阅源的 section_id 的JSON 数据格式, 如 ['1', '4', 'clientID:11'] ， 空数组则是为[]
        [Description("idlist", IsRequired = true)]
        public string IDList { get; set; }

        //订阅源列表的版本号
        [Description("sectionversion", IsRequired = true)]
        public string SectionVersion { get; set; }
    }
}
