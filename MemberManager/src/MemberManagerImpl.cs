using System;
using System.Windows;
using ZENRATOR.EventHandlers;
using ZENRATOR.Interface;
using ZENRATOR.Model;

namespace MemberManager
{
    /// <summary>
    /// 会员管理器：登录窗口登录成功后记下当前会员
    /// </summary>
    public class MemberManagerImpl : IMemberManager
    {
        private IMember currentMember;

        public IMember CurrentMember
        {
            get { return currentMember; }
        }

        public event MemberEventHandler.MemberLoginedHandler OnLogined;

        public event MemberEventHandler.MemberLoginOutHandler OnLoginOut;

        public event MemberEventHandler.MemberRegisterSucceedHandler OnMemberRegisterSucceed;

        public event SettingEventHandler.UserSettingChangedHandler OnUserSettingChanged;

        /// <summary>
        /// 打开登录窗口；有保存的自动登录帐号时不显示窗口而直接登录，登录失败时再显示窗口
        /// </summary>
        public Window OpenLoginWindow()
        {
            MemberLoginWindow window = new MemberLoginWindow();
            window.OnLogined += new MemberEventHandler.MemberLoginedHandler(window_OnLogined);
            window.OnLoginFailed += new MemberEventHandler.MemberLoginFailedHandler(window_OnLoginFailed);
            window.Show();
            return window;
        }

        public Window OpenRegisterWindow()
        {
            Window window = Context.OpenRegisterWindow();
            ((IMemberRegisterWindow)window).OnMemberRegisterSucceed += new MemberEventHandler.MemberRegisterSucceedHandler(window_OnMemberRegisterSucceed);
            return window;
        }

        public void DoUserSettingChangedEvent(IMember currentMember)
        {
            if (OnUserSettingChanged != null)
            {
                OnUserSettingChanged(currentMember);
            }
        }

        private void window_OnLogined(IMember member)
        {
            currentMember = member;
            if (OnLogined != null)
            {
                OnLogined(member);
            }
        }

        /// <summary>
        /// 登录失败（在登录的工作线程上）时显示登录窗口，让会员手动登录：Window.Show，而非自动登录时隐藏窗口的 Show
        /// </summary>
        private void window_OnLoginFailed(object sender, string account)
        {
            Window window = (Window)sender;
            window.Dispatcher.BeginInvoke(new Action(window.Show));
        }

        private void window_OnMemberRegisterSucceed(IMember member)
        {
            if (OnMemberRegisterSucceed != null)
            {
                OnMemberRegisterSucceed(member);
            }
        }
    }
}
