namespace ZENRATOR
{
    /// <summary>
    /// 用户设置的键
    /// </summary>
    public class UserSettingKeys
    {
        /// <summary>
        /// 关闭主窗口时只隐藏（base 组）
        /// </summary>
        public const string BASE_CLOSEISHIDDEN = "closeishidden";
    }
}
