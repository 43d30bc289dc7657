using ZENRATOR.EventHandlers;
using ZENRATOR.Model;
using System.Windows;

namespace ZENRATOR.Interface
{
    /// <summary>
    /// Member session contract. The Open methods return the Window so the caller decides how to
    /// show it. CurrentMember holds the logged-in member. Settings listeners are only notified when
    /// DoUserSettingChangedEvent is called, because changing IMember alone raises nothing.
    /// </summary>
    public interface IMemberManager
    {
        #region 方法

        /// <summary>
        /// 打开会员注册窗口
        /// </summary>
        /// <returns></returns>
        Window OpenRegisterWindow();

        /// <summary>
        /// 打开会员登陆窗口
        /// </summary>
        Window OpenLoginWindow();

        /// <summary>
        /// 当前已经成功登陆的用户
        /// </summary>
        IMember CurrentMember { get; }

        #endregion


        #region 事件

        /// <summary>
        /// 会员登陆成功的时候触发
        /// </summary>
        event MemberEventHandler.MemberLoginedHandler OnLogined;

        /// <summary>
        /// 会员登出的时候触发
        /// </summary>
        event MemberEventHandler.MemberLoginOutHandler OnLoginOut;


        /// <summary>
        /// 会员注册成功后出发
        /// </summary>
        event MemberEventHandler.MemberRegisterSucceedHandler OnMemberRegisterSucceed;


        /// <summary>
        /// 会员设置更改后触发
        /// </summary>
        event SettingEventHandler.UserSettingChangedHandler OnUserSettingChanged;


        #endregion

        /// <summary>
        /// 触发用户设置更改的事件
        /// </summary>
        void DoUserSettingChangedEvent(IMember currentMember);

    }

}
