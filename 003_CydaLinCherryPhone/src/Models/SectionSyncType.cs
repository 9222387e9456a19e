namespace CydaLin.Cherry.Phone.Models
{
    /// <summary>
    /// Explicit values 0 to 4. Keep these numbers when adding members.
    /// </summary>
    public enum SectionSyncType
    { 
        /// <summary>
        /// 系统登录
        /// </summary>
        Login = 0,
        /// <summary>
        /// 注册
        /// </summary>
        Register = 1,
        /// <summary>
        /// 栏目修改
        /// </summary>
        SectionModified = 2, 
        /// <summary>
        /// 同步计划更改
        /// </summary>  
        SyncPlan = 3,
        /// <summary>
        /// 注销
        /// </summary>
        LogOut = 4
    }
}
