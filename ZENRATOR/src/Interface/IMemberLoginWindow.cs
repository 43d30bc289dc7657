using ZENRATOR.EventHandlers;

namespace ZENRATOR.Interface
{
    /// <summary>
    /// Login window contract. It raises OnLogined on success and OnLoginFailed on failure, and
    /// exposes no methods.
    /// </summary>
    public interface IMemberLoginWindow
    {
        #region


        /// <summary>
        /// 用户成功登陆的事件
        /// </summary>
        event MemberEventHandler.MemberLoginedHandler OnLogined;

        /// <summary>
        /// 用户登陆失败的事件
        /// </summary>
        event MemberEventHandler.MemberLoginFailedHandler OnLoginFailed;

        #endregion
    }
}
