namespace CydaLin.Cherry.Phone.Models
{
    /// <summary>
    /// Explicit values 0 to 6 identify each toggle. Keep existing numbers when adding members,
    /// because the mapping from number to setting relies on them.
    /// </summary>
    public enum ToggleSettingType
    {
        /// <summary>
        /// 阅读模式
        /// </summary>
        TextMode = 0,
        /// <summary>
        /// 背景切换
        /// </summary>
        LiveTile = 1,  
        /// <summary>
        /// Wifi离线下载
        /// </summary>
        OfflineWifiSetting = 2,
        /// <summary>
        /// 频率
        /// </summary>
        OfflineImageSetting = 3, 
        /// <summary>
        /// 锁屏阅读
        /// </summary>
        LockScreenSetting = 4,  
        /// <summary>
        /// 双击返回
        /// </summary>
        DoubleTapBack = 5, 
        /// <summary>
        /// 全文
        /// </summary>
        FullTextSetting = 6
    }
}
