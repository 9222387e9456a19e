namespace CydaLin.Cherry.Phone.TTS
{
    /// <summary>
    /// TTS播放状态
    /// </summary>
    public enum TTSPlayState
    {
        /// <summary>
        /// 停止播放
        /// </summary>
        Stop = 0,
        /// <summary>
        /// 初始化
        /// </summary>
        Initializing = 1,
        /// <summary>
        /// 正在朗读
        /// </summary>
        Running = 2,
        /// <summary>
        /// 暂停播放
        /// </summary>
        Pause = 3,
        /// <summary>
        /// 正在播放提示音
        /// </summary>
        PlayingTips = 4
    }
}
