namespace CydaLin.Cherry.Phone.Core
{
    /// <summary>
    /// Only the first three values are explicit. The rest follow on from 2, so inserting a member
    /// renumbers those after it.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// 下载中
        /// </summary>
        Runing = 0,
        /// <summary>
        /// 完成
        /// </summary>
        Finished = 1,
        /// <summary>
        /// 取消
        /// </summary>
        Canceled = 2,
        /// <summary>
        /// 没有栏目
        /// </summary>
        NoSections,
        /// <summary>
        /// 等待WiFi
        /// </summary>
        WaitingForWiFi,
        /// <summary>
        /// 等待外接电源
        /// </summary>
        WaitingForExternalPower,
        /// <summary>
        /// 由于电池节电模式，等待外接电源
        /// </summary>
        WaitingForExternalPowerDueToBatterySaverMode,
        /// <summary>
        /// 未开启飞行模式，等待网络
        /// </summary>
        WaitingForNonVoiceBlockingNetwork,
    }
}
