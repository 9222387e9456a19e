namespace CydaLin.Cherry.Phone.TTS
{
    /// <summary>
    /// 播放完成后 响起的 提示状态类型
    /// </summary>
    public enum PlayTipsType
    {
        /// <summary>
        /// 播放完成
        /// </summary>
        ComplateStatus,
        /// <summary>
        /// 播放失败 - 非图文类型
        /// </summary>
        FailedNotArticle,
        /// <summary>
        /// 播放失败 - 内容为空
        /// </summary>
        FailedStatusContentEmpty
    }
}
