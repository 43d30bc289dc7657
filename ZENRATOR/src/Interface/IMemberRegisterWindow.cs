/*
 * Registration window contract whose only member is an event raised after a member registers
 * successfully.
 */
using ZENRATOR.EventHandlers;

namespace ZENRATOR.Interface
{
    public interface IMemberRegisterWindow
    {
        #region

        /// <summary>
        /// 用户注册成功后触发事件
        /// </summary>
        event MemberEventHandler.MemberRegisterSucceedHandler OnMemberRegisterSucceed;

        #endregion
    }
}
