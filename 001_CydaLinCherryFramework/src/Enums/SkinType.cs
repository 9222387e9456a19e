namespace CydaLin.Cherry.Framework.Enums
{
    /// <summary>
    /// 皮肤类型，与设置中的 int Skin 比较（0 为白色皮肤，1 为黑色皮肤）。
    /// </summary>
    public static class SkinType
    {
        /// <summary>
        /// 白色皮肤（Generic 样式）。
        /// </summary>
        public const int White = 0;
    }
}
