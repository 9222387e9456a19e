namespace CydaLin.Cherry.Phone.TTS
{
    /// <summary>
    /// 播放完成状态
    /// </summary>
    public enum PlayComplateState
    {
        /// <summary>
        /// 没有语音包
        /// </summary>
        NoSpeechPackage,
        /// <summary>
        /// 参数错误
        /// </summary>
        ParamError,
        /// <summary>
        /// 非图文类型
        /// </summary>
        NotArticle,
        /// <summary>
        /// 内容为空
        /// </summary>
        ContentEmpty,
        /// <summary>
        /// 播放完成
        /// </summary>
        Complate
    }
}
